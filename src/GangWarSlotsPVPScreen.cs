using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GenericMenus;


/// <summary>
/// GangWar Slots PVP screen.
/// </summary>
public class GangWarSlotsPVPScreen : GM_UIView
{

	/// <summary>
	/// The auto scrollable area.
	/// </summary>
	[SerializeField]
		public tk2dUIScrollableArea autoScrollableArea;
		
		/// <summary>
		/// The prefab for the participant.
		/// </summary>
		[SerializeField]
		GangWarSlots_ParticipantUI prefabForParticipant;
	
	/// <summary>
	/// The participants.
	/// </summary>
	[SerializeField]
		private TextMesh		participants;

	/// <summary>
	/// Lists match participants by filling the first row from the prefab itself and cloning it for
	/// each further fighter.
	/// </summary>
	private void onShowMoreButtonPressed()
		{
				
		}

	/// <summary>
	/// Adds some items to the scrollable area.
	/// </summary>
	/// <returns>The some items auto.</returns>
	/// <param name="fighters">Fighters.</param>
		IEnumerator AddSomeItemsAuto(List<fightersBo> fighters) {
				// An empty list adds no row.
				int numToAdd = fighters.Count;
				if (numToAdd == 0)
					yield break;
		// The prefab instance itself shows the first fighter, so clones for later fighters start
		// from its setup.
		prefabForParticipant.Setup(Constants.getNameFromItemID(fighters[0].selectedchracterId), 
			fighters[0].countryid.ToString(),
				        		fighters[0].name, 
				        		fighters[0].Level, 
				        		fighters[0].GangId);
				// Starts at 1 because index 0 is already shown on the prefab.
				for (int i = 1; i < numToAdd; ++i) {
						tk2dUILayout layout = Instantiate (prefabForParticipant.GetComponent<tk2dUILayout>()) as tk2dUILayout;
						// Waits one fixed step after instantiating before the clone is added to
						// the layout.
						yield return new WaitForFixedUpdate ();
			
						autoScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(layout, tk2dUILayoutItem.FixedSizeLayoutItem(), autoScrollableArea.ContentLayoutContainer.ItemCount);
						layout.gameObject.SetActive(true);
						// A slight negative z keeps rows drawn in front, while x is reset to 0 for
						// alignment.
						layout.transform.localPosition = new Vector3(0, layout.transform.localPosition.y, -0.01f);
						
						layout.GetComponent<GangWarSlots_ParticipantUI>().Setup(Constants.getNameFromItemID(fighters[i].selectedchracterId), 
							fighters[i].countryid.ToString(),
			                            		fighters[i].name, 
				                        		fighters[i].Level, 
				        fighters[i].GangId);
			
						// Rows appear one every 0.2 seconds.
						yield return new WaitForSeconds (0.2f);
				}
		}

	/// <summary>
	/// Adds some items to the scrollable area(FB WAY).
	/// </summary>
	/// <returns>The some items auto FB.</returns>
	/// <param name="fighters">Fighters.</param>
	IEnumerator AddSomeItemsAutoFB(List<gangBO> fighters) {
		int numToAdd = fighters.Count;
		if (numToAdd == 0)
			yield break;
		prefabForParticipant.Setup(Constants.getNameFromItemID(fighters[0].selectedchracterId), 
			fighters[0].CountryID.ToString(),
		                           fighters[0].name, 
		                           fighters[0].Level, 
		                           fighters[0].GangId,
		                           fighters[0].GangId == 0 ? fighters[0].pictureUrl : string.Empty,
		                           fighters[0].GangId == 0 ? fighters[0].FBInviteToken : string.Empty);
		// As in the other list, the prefab shows the first fighter and clones show the rest.
		for (int i = 1; i < numToAdd; ++i) {
			tk2dUILayout layout = Instantiate (prefabForParticipant.GetComponent<tk2dUILayout>()) as tk2dUILayout;
			yield return new WaitForFixedUpdate ();
			
			autoScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(layout, tk2dUILayoutItem.FixedSizeLayoutItem(), autoScrollableArea.ContentLayoutContainer.ItemCount);
			layout.gameObject.SetActive(true);
			layout.transform.localPosition = new Vector3(0, layout.transform.localPosition.y, -0.01f);
			
			layout.GetComponent<GangWarSlots_ParticipantUI>().Setup(Constants.getNameFromItemID(fighters[i].selectedchracterId), 
			                                                        fighters[i].CountryID.ToString(),
			                                                        fighters[i].name, 
			                                                        fighters[i].Level, 
			                                                        fighters[i].GangId,
			                                                        fighters[i].GangId == 0 ? fighters[i].pictureUrl : string.Empty,
			                                                        fighters[i].GangId == 0 ? fighters[i].FBInviteToken : string.Empty);
			
			// A zero wait still yields, so one row is added per frame.
			yield return new WaitForSeconds (0f);
		}
	}

	/// <summary>
	/// Show the specified fighters and totalUsers.
	/// </summary>
	/// <param name="fighters">Fighters.</param>
	/// <param name="totalUsers">Total users.</param>
		public void Show(List<fightersBo> fighters, int totalUsers)
		{
		// The count shown is totalUsers, which may differ from the number of rows listed.
		participants.text = totalUsers.ToString() + " PARTICIPANTS" ;
				StartCoroutine(AddSomeItemsAuto(fighters));
				base.Show();
		}

	/// <summary>
	/// Show the specified fighters and totalUsers
	/// </summary>
	/// <param name="fighters">Fighters.</param>
	/// <param name="totalUsers">Total users.</param>
	public void ShowFB(List<gangBO> fighters, int totalUsers)
	{
		participants.text = totalUsers.ToString() + " PARTICIPANTS" ;
		StartCoroutine(AddSomeItemsAutoFB(fighters));
		base.Show();
	}
}
