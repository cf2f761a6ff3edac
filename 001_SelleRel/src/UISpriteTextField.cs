/// <summary>
/// only for one line text!!! not good for multi lines 
/// </summary>
public class UISpriteTextField : UITextField
{
	public SpriteText[]		spriteTexts;

	public override string SetInputText (string inputText, int insertPt)
	{
		// Text is read after the base call so the sprites show the text as it was applied, not the
		// raw input.
		string newText = base.SetInputText (inputText, insertPt);
		
		//update the sprite text
		if( null != spriteTexts )
		{
			foreach( SpriteText text in spriteTexts )
			{
				text.Text = Text;
			}
		}
		
		return newText;
	}
}
