/*
 * Component whose Start and Update methods are both empty.
 */
using UnityEngine;
using MisaTix.Library;

public class PooledObject : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
