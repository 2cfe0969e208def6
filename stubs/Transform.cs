// Stands in for the Unity engine: Transform (hierarchy with local and world values).
using System.Collections.Generic;
namespace UnityEngine;

public class Transform : Component
{
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;
	internal Transform p;
	internal List<Transform> children = new();
	public Vector3 localPosition { get => lp; set => lp = value; }
	public Quaternion localRotation { get => lr; set => lr = value; }
	public Vector3 localScale { get => ls; set => ls = value; }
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
	public Vector3 eulerAngles => rotation.eulerAngles;
	public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
	public Vector3 forward => rotation * Vector3.forward;
	public Transform root => p == null ? this : p.root;
	public Transform parent
	{
		get => p;
		set
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			p?.children.Remove(this);
			p = value ? value : null;
			p?.children.Add(this);
			position = wp;
			rotation = wr;
			ls = p == null ? ws : Div(ws, p.lossyScale);
			World.RefreshTree(gameObject);
		}
	}
	public Transform GetChild(int i) => children[i];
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
	public void LookAt(Vector3 w, Vector3 up) { if (w != position) rotation = Quaternion.LookRotation(w - position, up); }
	public void LookAt(Transform t, Vector3 up) => LookAt(t.position, up);
}
