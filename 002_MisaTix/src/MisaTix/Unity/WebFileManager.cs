using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using MisaTix.Library;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
	/// <summary>
	/// Keeps one load operation per alias. An alias sits either in pending or in completed, never
	/// in both.
	/// </summary>
	[AdvancedInspector]
	public class WebFileManager : PreInstantiatedSingleton<WebFileManager>
	{	
		private readonly Dictionary<string, WebFileLoadOperation> _pendingOperations =
			new Dictionary<string, WebFileLoadOperation>();
		private readonly Dictionary<string, WebFileLoadOperation> _completedOperations =
			new Dictionary<string, WebFileLoadOperation>();

		[Inspect(1)] public List<WebFileDefinition> fileDefinitions;
		[Inspect(2)] public UriLocationDictionary definedUriLocations;

		/// <summary>
		/// Loads a text file from the web or from local cache as defined by web file definitions.
		///
		/// If local cached copy of the file exists and it is not time to refresh, the local copy will be loaded.
		/// If local cached copy doesn't exist or it is time to refresh, the remote file will be requested.
		/// on success, a local cached copy will be updated for future uses.
		/// on failure, the local cached copy will be used if available.
		/// </summary>
		/// <param name="fileAlias"></param>
		/// <returns></returns>
		public IWebFileLoadOperation LoadFile(string fileAlias)
		{	
			// The first definition with a matching alias wins, and the match is exact and
			// case-sensitive.
			var fileDefinition = fileDefinitions.FirstOrDefault(d => d.fileAlias.Equals(fileAlias));

			if (fileDefinition == null)
			{
				var ex = new KeyNotFoundException("File ailas " + fileAlias + " not found in file definitions");
				this.LogE(ex);
				throw ex;
			}

			//don't recreate operation for a pending operation
			if (_pendingOperations.ContainsKey(fileAlias))
			{
				return _pendingOperations[fileAlias];
			}

			// Files that are not cached are fetched again on every call once their previous load
			// has completed.
			if (_completedOperations.ContainsKey(fileAlias))
			{
				var operation = _completedOperations[fileAlias];
				
				//no need to load, not ready to refresh
				if (fileDefinition.isCached && Time.unscaledTime < operation.nextRefreshTime)
				{
					return operation;
				}

				//prepare to refresh the file
				this.LogI("Refreshing file: " + fileAlias);
				_completedOperations.Remove(fileAlias);
				// The same object is reset and reused, so references held by earlier callers see
				// the refreshed result.
				operation.Reset();
				_pendingOperations.Add(fileAlias, operation);
				
				return operation;
			}

			//not a pending or completed operation, create new
			var newOperation = new WebFileLoadOperation(fileDefinition);
			_pendingOperations.Add(newOperation.fileAlias, newOperation);
			
			return newOperation;
		}

		void Update()
		{
			// Keys are copied because entries are removed during the loop.
			foreach (var o in _pendingOperations.Keys.ToList())
			{				
				if (!_pendingOperations[o].Update())
				{
					_completedOperations.Add(o, _pendingOperations[o]);
					_pendingOperations.Remove(o);
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();

			// Every defined file starts loading at startup. A repeated alias gets back the pending
			// operation.
			for (var i = 0; i < fileDefinitions.Count; i++)
			{
				LoadFile(fileDefinitions[i].fileAlias);
			}
		}
	}
}
