/*
 * Holds one static build flag, paid, fixed at 1.
 */
using UnityEngine;

class BuildParam {
    public static readonly int paid = 1;
}
