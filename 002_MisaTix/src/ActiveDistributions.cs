/*
 * Hides its game object on wake-up unless the distribution reported by TibProxy appears in the
 * configured list.
 */
using System.Collections.Generic;
using MisaTix.Library;
using MisaTix.Unity;
using UnityEngine;

public class ActiveDistributions : MonoBehaviour
{
	public List<DistributionType> activeDistributions;

	private void Awake()
	{
		if (!activeDistributions.Contains(TibProxy.Instance.distribution))
		{
			gameObject.SetActive(false);
		}
	}
}
