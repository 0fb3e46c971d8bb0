/*
 * Deactivates its game object on Awake unless the proxy's current distribution appears in the
 * inspector-set activeDistributions list.
 */
using MisaTix.Library;
using MisaTix.Unity;
using System.Collections.Generic;
using UnityEngine;

public class ActiveDistributions : MonoBehaviour
{ 
    public List<DistributionType> activeDistributions;
	// Use this for initialization
	void Awake () {
	    if(!activeDistributions.Contains(TibProxy.Instance.distribution))
            this.gameObject.SetActive(false);
	}
}
