/*
 * Declares fields for a contacts demo built on NPDisabledFeatureDemo: layout sizes, a scroll view,
 * contact records and pictures, with a cap of 50 rendered contacts.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;
using UnityEngine.SocialPlatforms;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Fields
		
		private	float					m_eachColumnWidth;
		
		private	GUIScrollView			m_contactsScrollView;

		private float					m_eachRowHeight			= 150f;

		private AddressBookContact[] 	m_contactsInfo;

		private int						m_maxContactsToRender	= 50;

		private Texture[] 	m_contactPictures;
		#endregion
	}
}
