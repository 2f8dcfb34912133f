/*
 * Casts a ray from the mouse position through the attached camera once per frame, at the Unity
 * callback chosen by updateEvent, and passes any hit to onHover listeners. Every callback forwards
 * to PerformRaycast, which ignores all but the selected one.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace HighlightingSystem.Demo
{
	[Serializable]
	public class RaycastEvent : UnityEvent<RaycastHit> { }


	[RequireComponent(typeof(Camera))]
	public class RaycastController : MonoBehaviour
	{
		public enum UpdateEvent
		{
			Update,
			LateUpdate,
			OnPreCull,
			OnPreRender,
			OnPostRender,
		}

		public UpdateEvent updateEvent = UpdateEvent.LateUpdate;
		public LayerMask layerMask = -1;
		/// <summary>
		/// A negative value means the ray has unlimited length.
		/// </summary>
		public float rayLength = -1f;
		public RaycastEvent onHover = null;

		private Camera cam = null;

		private void Awake()
		{
            cam = GetComponent<Camera>();
        }

        private void Update()
		{
			PerformRaycast(UpdateEvent.Update);
		}

        private void LateUpdate()
        {
            PerformRaycast(UpdateEvent.LateUpdate);
        }

        private void OnPreCull()
        {
            PerformRaycast(UpdateEvent.OnPreCull);
        }

        private void OnPreRender()
        {
            PerformRaycast(UpdateEvent.OnPreRender);
        }

        private void OnPostRender()
        {
            PerformRaycast(UpdateEvent.OnPostRender);
        }

        private void PerformRaycast(UpdateEvent currentEvent)
		{
			if (currentEvent != updateEvent)
				return;

            if (cam == null)
                return;

            if (onHover == null)
                return;

            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;

			// On a miss nothing is invoked, so listeners get no signal when the hover ends.
			if (Physics.Raycast(ray, out hitInfo, (rayLength >= 0f ? rayLength : Mathf.Infinity), layerMask.value))
			{
				onHover.Invoke(hitInfo);
			}
		}
    }
}
