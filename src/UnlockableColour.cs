/*
 * Pairs an unlockable id with inner and outer materials and particle colour settings.
 */
using System;
using UnityEngine;

[Serializable]
public class UnlockableColour : UnlockableBase
{
    public Material innerMaterial;
    public Material outerMaterial;
    public Color pfxColourMin;
    public Color pfxColourMax;
    public Gradient pfxColourGradientOverride;
}
