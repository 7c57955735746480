using UnityEngine;
using System.Collections;
using System;

// a tutorial runs its steps, then calls back with its index
public abstract class TutorialBase : MonoBehaviour {
	public CWolf _tutorialBoss;  // the boss a tutorial holds while it speaks

	public abstract IEnumerator TutorialProc(int index, Action<int> action);
}
