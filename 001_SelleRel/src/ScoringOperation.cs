/*
 * Effect creation operation that, once the base class has instantiated the prefab, writes the rank
 * string into the TextMesh components under the instance. Its Do checks a 0.05 second gap against
 * _lastApplyTime before passing to the base one-time creation.
 */
using UnityEngine;

public class ScoringOperation : EffectCreateOp
{
    protected Component[] _textMeshes;
    protected string _rank;
    protected int _startValue;
    protected int _deltaValue;
    protected int _soundChannel;
    protected bool _bSoundPlaying;
    protected int _soundIndex = -1;
    protected float _lastApplyTime;

    public ScoringOperation(GameObject prefab, bool destroyOnEnd, string rank, int startValue, int deltaValue, int soundChannel, int soundIndex)
        : base(prefab, destroyOnEnd)
    {
        _textMeshes = null;
        _rank = rank;
        _startValue = startValue;
        _deltaValue = deltaValue;
        _soundChannel = soundChannel;
        _soundIndex = soundIndex;
        _bSoundPlaying = false;
    }

    override protected bool CreateEffect()
    {
        if (!base.CreateEffect()) { return false; }
        if (null == instance) { return false; }
        
        // The instance's TextMesh children are kept in _textMeshes after they are found.
        _textMeshes = instance.GetComponentsInChildren(typeof(TextMesh));
        if (_textMeshes == null) { return false; }

        foreach (TextMesh mesh in _textMeshes)
        {
            // Meshes whose text contains a '$' keep their text, and every other mesh, including
            // empty ones, is overwritten with the rank.
            if (!mesh.text.Contains("$"))
            {
                mesh.text = _rank;
            }
        }

        return true;
    }

    public override void Do()
    {
        if (Time.time - _lastApplyTime < 0.05f) { return; }

        base.Do();
    }
}
