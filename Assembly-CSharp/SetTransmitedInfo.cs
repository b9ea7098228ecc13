/*
 * Builds the player's jetpack from the static TransmetedInfo values. It replaces the model under
 * JetpackHolder, copies consumption, boost and tank size into ControlSystem and EUStat, and only
 * then enables physics.
 */
using UnityEngine;

[System.Serializable]
public class SetTransmitedInfo : MonoBehaviour
{
    public ControlSystem ControlSystem;
    public GameObject JetpackHolder;
    public JetpackXmlManager JetpackXmlManager;
    public EUStat EUStat;

    public virtual void SetInfo()
    {
		int Element = JetpackXmlManager.JetpackDB.InUse;

        // Destroy takes effect at the end of the frame, so removing children here does not disturb
        // the loop over the transform.
        foreach (Transform child in JetpackHolder.transform) {
                GameObject.Destroy(child.gameObject);
        }
       
        GameObject newMesh = Instantiate<GameObject>(TransmetedInfo.JetpackMesh, JetpackHolder.transform.position, TransmetedInfo.JetpackMesh.transform.rotation, JetpackHolder.transform);
		// Layer 0 and unit local scale are forced so the copy renders at the holder's size,
		// whatever the source mesh carried.
		newMesh.layer = 0;
		newMesh.transform.localScale = new Vector3(1,1,1);
        
        ControlSystem.EnergyConsumption = TransmetedInfo.EnergyConsumption;    
        ControlSystem.SpringForce = TransmetedInfo.BoostSpeed;
        EUStat.TankSize = TransmetedInfo.TankSize;
        ControlSystem.RB.isKinematic = false;
    }   
}
