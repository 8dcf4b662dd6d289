/*
 * Registers itself as the rate-my-app delegate in Awake, always allows the dialog, and sets its
 * message just before it is shown.
 */
using UnityEngine; 
using VoxelBusters.NativePlugins;

public class RateMyAppAdvanced : MonoBehaviour, IRateMyAppDelegate
{
	#region Unity Methods

	private void Awake ()
	{
		// Assign delegate
		NPBinding.Utility.RateMyApp.Delegate 	= this;
	}

	#endregion

	#region IRateMyAppDelegate Methods
	
	public bool CanShowRateMyAppDialog()
	{
		return true;
	}

	public void OnBeforeShowingRateMyAppDialog()
	{		
		NPSettings.Utility.RateMyApp.Message	= "My own localised message";
	}
	#endregion
}
