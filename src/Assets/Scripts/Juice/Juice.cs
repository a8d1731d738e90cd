/*
 * Base for small feedback effects. Awake records the object's local scale and position so that
 * subclasses can work from them; overrides must call base.Awake.
 */
using UnityEngine;

// Core game juice:
public abstract class Juice : MonoBehaviour
{
	protected Vector3 originalScale;
	protected Vector3 originalPosition;

	public abstract void Execute();

	protected virtual void Awake()
	{
		originalScale = transform.localScale;
		originalPosition = transform.localPosition;
	}

	protected virtual void Start() {}
}
