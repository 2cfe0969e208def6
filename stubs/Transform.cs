// Stands in for the Unity engine: Transform (hierarchy with local and world values).
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine;

public enum Space { World, Self }

public class Transform : Component, IEnumerable
{
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;
	internal Transform p;
	internal List<Transform> children = new();
	public Vector3 localPosition { get => lp; set => lp = value; }
	public Quaternion localRotation { get => lr; set => lr = value; }
	public Vector3 localScale { get => ls; set => ls = value; }
	public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
	public Vector3 position
	{
		get => p == null ? lp : p.TransformPoint(lp);
		set => lp = p == null ? value : p.InverseTransformPoint(value);
	}
	public Quaternion rotation
	{
		get => p == null ? lr : p.rotation * lr;
		set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
	}
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
	public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
	public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
	public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
	public Transform root => p == null ? this : p.root;
	public Transform parent { get => p; set => SetParent(value, true); }
	public void SetParent(Transform t) => SetParent(t, true);
	public void SetParent(Transform t, bool keepWorld)
	{
		Vector3 wp = position, ws = lossyScale;
		Quaternion wr = rotation;
		p?.children.Remove(this);
		p = t ? t : null;
		p?.children.Add(this);
		if (keepWorld)
		{
			position = wp;
			rotation = wr;
			ls = p == null ? ws : Div(ws, p.lossyScale);
		}
		World.RefreshTree(gameObject);
	}
	public int childCount => children.Count;
	public Transform GetChild(int i) => children[i];
	public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	public bool IsChildOf(Transform t) => this == t || p != null && p.IsChildOf(t);
	public Transform Find(string path)
	{
		Transform t = this;
		foreach (var s in path.Split('/'))
			if ((t = t.children.Find(c => c.name == s)) == null) return null;
		return t;
	}
	public Transform FindChild(string path) => Find(path);
	static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	public Vector3 TransformPoint(Vector3 v)
	{
		v = lr * Vector3.Scale(ls, v) + lp;
		return p == null ? v : p.TransformPoint(v);
	}
	public Vector3 InverseTransformPoint(Vector3 v)
	{
		if (p != null) v = p.InverseTransformPoint(v);
		return Div(Quaternion.Inverse(lr) * (v - lp), ls);
	}
	public Vector3 TransformDirection(Vector3 d) => rotation * d;
	public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
	public void Translate(Vector3 d, Space s = Space.Self) => position += s == Space.Self ? TransformDirection(d) : d;
	public void Rotate(Vector3 euler, Space s = Space.Self) => Turn(Quaternion.Euler(euler), s);
	public void Rotate(float x, float y, float z, Space s = Space.Self) => Turn(Quaternion.Euler(x, y, z), s);
	public void Rotate(Vector3 axis, float angle, Space s = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), s);
	void Turn(Quaternion q, Space s)
	{
		if (s == Space.Self) lr = lr * q;
		else rotation = q * rotation;
	}
	public void RotateAround(Vector3 point, Vector3 axis, float angle)
	{
		var q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
	public void LookAt(Vector3 w) => LookAt(w, Vector3.up);
	public void LookAt(Vector3 w, Vector3 up) { if (w != position) rotation = Quaternion.LookRotation(w - position, up); }
	public void LookAt(Transform t) => LookAt(t.position, Vector3.up);
	public void LookAt(Transform t, Vector3 up) => LookAt(t.position, up);
}
