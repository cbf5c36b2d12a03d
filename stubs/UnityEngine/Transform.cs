// Stand-in for Unity's Transform: a 2D hierarchy (position and scale through the parents, rotation about z composing); not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 localAngles;

		public Vector3 localEulerAngles { get { return Vector3.Wrap(localAngles); } set { localAngles = value; } }

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		Vector3 RawAngles { get { return parentTransform == null ? localAngles : parentTransform.RawAngles + localAngles; } }

		public Vector3 eulerAngles
		{
			get { return Vector3.Wrap(RawAngles); }
			set { localAngles = parentTransform == null ? value : value - parentTransform.RawAngles; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		/// <summary>
		/// Only the summed z angle rotates points, and RawAngles just adds the parents' Euler
		/// angles; Unity composes full 3D rotations, so x or y angles move children there but not
		/// here.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 local) { return position + Vector3.RotateZ(Vector3.Scale(lossyScale, local), RawAngles.z); }

		internal Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 d = Vector3.RotateZ(world - position, -RawAngles.z), s = lossyScale;
			return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}

		public Vector3 right { get { return Vector3.RotateZ(Vector3.right, RawAngles.z); } }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position, angles = RawAngles, scale = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = pos;
				eulerAngles = angles;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		internal void Attach(Transform p)
		{
			parentTransform = p;
			p.children.Add(this);
		}

		public bool IsChildOf(Transform t) { return this == t || (parentTransform != null && parentTransform.IsChildOf(t)); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? Vector3.RotateZ(translation, RawAngles.z) : translation;
		}
	}
}
