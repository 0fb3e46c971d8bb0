/*
 * Gives a non-generic, serializable dictionary type mapping strings to strings.
 */
using System;
using AdvancedInspector;
using UnityEngine;

namespace MisaTix.Unity
{
	[Serializable]
	public class UriLocationDictionary : UDictionary<string, string> { }
}
