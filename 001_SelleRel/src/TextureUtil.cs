using UnityEngine;

public class TextureUtil
{
	protected static int? _MaxResolution;
	public static int maxResolution {
		get {
			if( !_MaxResolution.HasValue ) {
				CheckMaxResolution();
			}
			return _MaxResolution.Value;
		}
	}

	// キャッシュできる最大サイズの取得
	protected static void CheckMaxResolution()
	{
		int result = 256;

		try {
			while (true) { 
				Texture2D texture = new Texture2D( result, result ); 
				if ( null == texture ) { 
					break; 
				} 
				Object.Destroy( texture );
				result <<= 1; 
			} 
		} catch {}
		finally {
			_MaxResolution = result>>1;
		}
	}
	public static string tempCacheFilePath { 
		get {
			#if UNITY_EDITOR
			return Application.persistentDataPath + "/~temp.png";
			#else
			return Application.persistentDataPath + "/~temp.png";
			#endif
		}
	}

	public static void Save( Texture2D texture, string filename )
	{
		byte[] bytes = texture.EncodeToPNG();

		if (null != bytes && 0 < bytes.Length) {
			System.IO.FileStream stream = new System.IO.FileStream( filename, System.IO.FileMode.Create, System.IO.FileAccess.Write);
			System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

			writer.Write( bytes );
			writer.Close();
		} else {
			Debug.Log("Failed to encode to png");
		}
	}

	public static void Copy( Texture2D destTex, Texture2D srcTex )
	{
		if (null == srcTex || null == destTex) {
			return;
		}

		if (srcTex.width != destTex.width || srcTex.height != destTex.height) {
			return;
		}
			
		destTex.SetPixels( srcTex.GetPixels() );
	}

	public static void Copy( Texture2D destTex, Texture2D srcTex, int offsetX, int offsetY  )
	{
		if (null == srcTex || null == destTex) {
			return;
		}

		int width  = srcTex.width;
		int height = srcTex.height;

		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				Color color  = srcTex.GetPixel( x, y );
				destTex.SetPixel( x + offsetX, y + offsetY, color );
			}
		}
	}

	public static void Blend( Texture2D destTex, Texture2D srcTex )
	{
		Blend( destTex, srcTex, 0, 0 );
	}

	public static void Blend( Texture2D destTex, Texture2D srcTex, int offsetX, int offsetY )
	{
		if (null == srcTex || null == destTex) {
			return;
		}

		int width  = srcTex.width;
		int height = srcTex.height;

		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				Color src = srcTex.GetPixel( x, y );
				Color dst = destTex.GetPixel( x + offsetX, y + offsetY );

				float r = 1.0f - src.a;
				src.r = src.r * src.a + dst.r * r;
				src.g = src.g * src.a + dst.g * r;
				src.b = src.b * src.a + dst.b * r;
				src.a = 1.0f;
				destTex.SetPixel( x + offsetX, y + offsetY, src );
			}
		}
	}

	public static void Apply( Texture2D texture, bool updateMipmaps, bool makeNoLongerReadable )
	{
		if ( 0 < texture.name.Length ) {
			return;
		}
		if ( RuntimePlatform.Android == Application.platform ) {
			makeNoLongerReadable = false;
		}
		texture.Apply( updateMipmaps, makeNoLongerReadable );

	}

	public static Texture2D Load( string filename )
	{
		Texture2D texture = (Texture2D)Resources.Load( filename, typeof(Texture2D) );
		if ( null != texture ) {
			return texture;
		}
		if ( false == System.IO.File.Exists( filename ) ) {
			Debug.Log("TextureUtil.Load - Doesn't Exist : " + filename);
			return null;	// ファイルが存在しない
		}

		// 外部ファイルから作ります。
		System.IO.FileStream stream = new System.IO.FileStream( filename, System.IO.FileMode.Open, System.IO.FileAccess.Read );
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		byte[] bytes = new byte[reader.BaseStream.Length];

		if ( 0 == bytes.Length ) {
			Debug.Log("TextureUtil.Load - No Binary Data");
			reader.Close();
			return null;	// File ない
		}
		reader.Read(bytes, 0, bytes.Length);
		reader.Close();

		texture = new Texture2D( 2, 2 );
		texture.LoadImage( bytes );
		return texture;
	}

	// using Gimp "Color" Mode
	public static void Blend( Texture2D diffTex, Texture2D maskTex, Color color )
	{
		if ( null == diffTex || null == maskTex ) {
			Debug.LogError("No Texture");
			return;
		}

		if ( diffTex.width != maskTex.width || diffTex.height != maskTex.height ) {
			Debug.LogError("texture size doesn't match");
			return;
		}

		Color[] diffs = diffTex.GetPixels();
		Color[] masks = maskTex.GetPixels();

		for (int i = 0; i < diffs.Length; i++ ) {
			diffs[i] = Color.Lerp( diffs[i], diffs[i] * color, masks[i].a );
		}
		diffTex.SetPixels( diffs );
	}

	public static Texture2D CreateTexture( string diffuse, params TextureBlendParam[] param )
	{
		Texture2D diffTex = TextureUtil.Load( diffuse );
		if ( null == diffTex ) {
			return null;
		}
		Texture2D destTex = new Texture2D( diffTex.width, diffTex.height, diffTex.format, false );

		destTex.SetPixels( diffTex.GetPixels() );

		foreach ( TextureBlendParam item in param ) {
			Texture2D maskTex = TextureUtil.Load( item.mask );
			if ( null == maskTex ) {
				continue;
			}
			TextureUtil.Blend(destTex, maskTex, item.color );
		}
		destTex.Apply(false,false);
		return destTex;
	}

	public static void FillBorder( Texture2D texture, Color borderColor, int borderSize )
	{
		if ( null == texture ) {
			return;
		}
		for (int i = 0; i < texture.width; i++) {
			for( int j = 0; j < borderSize; j++) {
				texture.SetPixel( i, j, borderColor );
				texture.SetPixel( i, texture.height - j - 1, borderColor );
			}
		}
		if ( borderSize < texture.height ) {
			for (int k = borderSize; k < texture.height - borderSize; k++) {
				//left
				for( int l = 0; l < borderSize; l++) {
					texture.SetPixel( l, k, borderColor );
					texture.SetPixel( texture.width - l - 1, k, borderColor );
				}
			}
		}	
		if ( RuntimePlatform.Android == Application.platform ) {
			texture.Apply(true, false );
		} else {
			texture.Apply(true, true );
		}
	}
}
