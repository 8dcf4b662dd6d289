/*
 * An empty demo class deriving from NPDisabledFeatureDemo.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class NetworkConnectivityDemo : NPDisabledFeatureDemo
	{
		#region Unity Methods
		#endregion
	}
}
