using UnityEngine;

//-------------------------
[AddComponentMenu("Sequence/Units/Delay")]
public class SeqUnitDelay : SeqUnit
{
}
