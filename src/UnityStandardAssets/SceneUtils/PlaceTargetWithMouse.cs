/*
 * On a left click, moves this object to the point that the main camera's mouse ray hits, pushed
 * out along the surface normal. It then passes its transform to setTargetOn's SetTarget method.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public float surfaceOffset = 1.5f;
        public GameObject setTargetOn;


        // Update is called once per frame
        void Update()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            RaycastHit hit;
            // When the click hits no collider, the object stays where it is and no target is sent.
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                return;

            // Hitting flat ground at y=0 with the default offset of 1.5 places the object at
            // y=1.5.
            transform.position = hit.point + hit.normal*surfaceOffset;

            if (setTargetOn != null)
            {
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
