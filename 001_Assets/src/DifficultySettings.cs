/*
 * Serializable settings data holding a single field, the ambient light colour.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DifficultySettings {
	public Color AmbientLightColor;
}
