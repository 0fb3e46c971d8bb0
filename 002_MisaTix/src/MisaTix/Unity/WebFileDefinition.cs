/*
 * Describes one remote text file by alias and URL, with caching and refresh settings; fileName is
 * the URL's last path segment, e.g. a/b/list.txt gives list.txt.
 */
using System;
using System.IO;
using AdvancedInspector;
using UnityEngine;

namespace MisaTix.Unity
{
	[AdvancedInspector]
	[Serializable]
	public class WebFileDefinition
	{
		[Inspect(0)] public string fileAlias;
		[Inspect(1)] public string fileUrl;
		[Inspect(2)] public bool isCached;
		[Inspect(3, MethodName = "IsCached")] public float refreshInterval;
		[ReadOnly]
		[Inspect(4)] public string fileName
		{
			get
			{
				if (string.IsNullOrEmpty(fileUrl))
				{
					return string.Empty;
				}

				return Path.GetFileName(fileUrl);
			}
		}

		public override string ToString()
		{
			// Returns the alias, or a placeholder when it is null or empty.
			return string.IsNullOrEmpty(fileAlias) ? "[No Alias Defined]" : fileAlias;
		}

		bool IsCached()
		{
			return isCached;
		}
	}
}
