// Stand-in for Unity's Transform and RectTransform: world position and rotation, children that keep
// their offset as their parent moves, and moves and turns in the object's own space. Own code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 worldPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				Attach(value);
			}
		}

		internal void Attach(Transform parent)
		{
			parentTransform = parent;
			parent?.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.GetEnumerator();

		public Vector3 position
		{
			get => worldPosition;
			set
			{
				var offset = value - worldPosition;
				worldPosition = value;
				foreach (var child in children)
					child.position += offset;
			}
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		Quaternion parentRotation => parent == null ? Quaternion.identity : parent.rotation;

		public Vector3 localEulerAngles
		{
			get => (Quaternion.Inverse(parentRotation) * rotation).eulerAngles;
			set => rotation = parentRotation * Quaternion.Euler(value.x, value.y, value.z);
		}

		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

		// Turns the object's forward axis toward the target, keeping world up above it.
		public void LookAt(Transform target)
		{
			var forward = (target.position - position).normalized;
			rotation = Quaternion.Euler(-Mathf.Asin(forward.y) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);
		}
	}

	public class RectTransform : Transform { }
}
