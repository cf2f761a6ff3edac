/*
 * Scheduled operation that instantiates an effect prefab once, either through
 * CreateGameObjectAndAttach with a target object held in _camera or standalone. It places the
 * instance at a local offset and can add it to a caller-supplied collector list. Subclasses
 * override CreateEffect, call the base first, and then configure the new instance only when that
 * call succeeds.
 */
using UnityEngine;
using System.Collections;

public class EffectCreateOp : Scheduler.IOperation
{
    protected GameObject _prefab;
    protected GameObject _instance;
    protected ArrayList _collector;
    protected GameObject _camera;

    protected bool _create;
    protected bool _destroy;

    protected Vector3 _offset;

    public EffectCreateOp(GameObject prefab, bool destroyOnEnd)
    {
        _prefab = prefab;
        _destroy = destroyOnEnd;
        _instance = null;
    }

    /// <summary>
    /// The target object is stored in _camera; it is the object passed to CreateGameObjectAndAttach
    /// and need not be a camera.
    /// </summary>
    public EffectCreateOp(GameObject prefab, GameObject target, Vector3 newOffset, bool destroyOnEnd)
    {
        _prefab = prefab;
        _destroy = destroyOnEnd;
        _camera = target;
        _offset = newOffset;
        _instance = null;
    }

    /// <summary>
    /// Changing this after the first Do has no effect, because creation happens only once.
    /// </summary>
    public GameObject camera
    {
        set { _camera = value; }
        get { return _camera; }
    }

    public GameObject instance
    {
        get { return _instance; }
    }

    public ArrayList collector
    {
        set { _collector = value; }
        get { return _collector; }
    }

    public Vector3 offset
    {
        set { _offset = value; }
        get { return _offset; }
    }

    /// <summary>
    /// _create is set even when CreateEffect returns false, so a failed creation is not retried on
    /// later calls.
    /// </summary>
    public override void Do()
    {
        if (!_create)
        {
            CreateEffect();
            _create = true;
        }
    }

    /// <summary>
    /// Returns false when there is no prefab or no instance could be made; overriding classes stop
    /// on false before touching instance.
    /// </summary>
    protected virtual bool CreateEffect()
    {
        if (null == _prefab) { return false; }

        _instance = _camera ? CommonAction.CreateGameObjectAndAttach(_prefab, _camera) : CommonAction.CreateGameObject(_prefab);
        if (null == _instance) { return false; }

        // The offset is applied as localPosition in both creation paths, so it is relative to the
        // instance's parent, if it has one.
        _instance.transform.localPosition = offset;

        // The collector is optional; when it is set, each created instance is appended so the
        // caller can reach it later.
        if (collector != null)
        {
            collector.Add(_instance);
        }

        return true;
    }
}
