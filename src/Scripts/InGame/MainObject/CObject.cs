/*
 * Caches its GameObject and Transform in Awake for subclasses and the pool. It also offers virtual
 * coin initialisers that do nothing unless overridden.
 */
using UnityEngine;

// what the pool holds: a coin or a wolf
public class CObject : MonoBehaviour {
	public Transform _transform { get; private set; }
	public GameObject _gameobject { get; private set; }

	/// <summary>
	/// A subclass that overrides Awake must call base.Awake, or _transform and _gameobject stay
	/// null.
	/// </summary>
	public virtual void Awake() {
		_gameobject = gameObject;
		_transform = _gameobject.transform;
	}

	public virtual void InitCoin(Transform parent, bool isWolf, int fakeCoin) {
	}

	public virtual void InitCoin(Vector3 position, bool isWolf, int coinValue) {
	}

	public virtual void ObjectOn() {
		_gameobject.SetActive(true);
	}

	public virtual void ObjectOff() {
		_gameobject.SetActive(false);
	}
}
