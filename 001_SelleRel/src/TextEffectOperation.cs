/*
 * Effect creation operation that, once the base class has created the instance, sets the text of
 * every SpriteText under it to the given string.
 */
using UnityEngine;

public class TextEffectOperation : EffectCreateOp
{
    protected string _text;    

    public TextEffectOperation(GameObject prefab, GameObject camera, string text, bool destroyOnEnd) :
        base(prefab, destroyOnEnd)
    {
        // The base constructor used here takes no target, so the camera object is stored directly;
        // CreateEffect then attaches under it when it is non-null.
        _camera = camera;
        _text = text;
    }

    override protected bool CreateEffect()
    {
        if (!base.CreateEffect()) { return false; }

        if (null == instance) { return false; }

        // An instance with no SpriteText children is left as it is and still counts as success.
        SpriteText[] texts = instance.GetComponentsInChildren<SpriteText>();
        foreach (SpriteText text in texts)
        {
            text.Text = _text;
        }

        return true;
    }
}
