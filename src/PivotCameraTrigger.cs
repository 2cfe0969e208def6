/*
 * On enter it hands the child Pivot transform to Charlie_SC through Params.O1 and sends "CamP"; on
 * exit it stops Camera_SC coroutines and resets the dolly's local rotation.
 */
using UnityEngine;

using Drakkar;

public class PivotCameraTrigger : DrakkarTrigger
{
	Transform _customCam;
	
	void Start()
	{
		// This is null if no child is named Pivot.
		_customCam = transform.FindChild("Pivot");
	}

	public override void TriggerEnter (Collider Coll)
	{
		Charlie_SC.instance.Params.O1 = _customCam;
		Charlie_SC.instance.Get_Msg("CamP", null);
	}
		
	public override void TriggerExit(Collider Coll)
	{
		// The turn still under way stops first (Camera_SM.MSG_Pivot)
		Camera_SC.instance.StopAllCoroutines();
		Camera_SC.instance.Config.Dolly.localRotation =  Quaternion.identity;
	}
	
	public override void OtherGizmos()
	{
		Gizmos.DrawIcon(transform.FindChild("Pivot").position, "CameraPoint");
	}
}
