/*
 * Disables global fog while this camera renders and re-enables it afterward; dirty makes sure fog
 * is restored only when it had been on.
 */
using UnityEngine;

[AddComponentMenu("Rendering/Fog Layer")]
[RequireComponent(typeof(Camera))]
public class FogLayer : MonoBehaviour {
    private bool dirty;
 
    void OnPreRender()
    {
        if(!RenderSettings.fog) return;   
 
        RenderSettings.fog = false;
        dirty = true;
    }
    
    void OnPostRender()
    {
        if(!dirty)return;
        
        RenderSettings.fog = true;
        dirty = false;
    }
}
