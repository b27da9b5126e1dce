using UnityEngine;


namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
		public GameObject setTargetOn;
		public float surfaceOffset = 1.5f;

        // Update is called once per frame
        private void Update()
        {
            // we use a raycast from the mouse position to check what is underneath the mouse
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hitInfo;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

				if (Physics.Raycast(ray, out hitInfo))
				{
					// Lifts the marker off the hit surface along its normal, so an offset of 1.5
					// leaves it 1.5 units above a flat floor.
					transform.position = hitInfo.point + hitInfo.normal * surfaceOffset;

					if (setTargetOn != null)
					{
						setTargetOn.SendMessage("SetTarget", transform);
					}
				}
            }

        }
    }
}
