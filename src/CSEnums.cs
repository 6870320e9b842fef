/*
 * Holds the LevelStatus enum: locked, unlocked or completed.
 */
using UnityEngine;

public class CSEnums : MonoBehaviour{

	public enum LevelStatus {locked,unlocked,completed};
}
