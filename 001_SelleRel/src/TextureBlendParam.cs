/*
 * A value pair of a mask name and a color, set together by the constructor.
 */
using UnityEngine;

public struct TextureBlendParam
{
	public string	mask;
	public Color	color;

	public TextureBlendParam( string m, Color c )
	{
		mask = m;
		color = c;
	}
}
