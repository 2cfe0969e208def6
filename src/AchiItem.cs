using UnityEngine;

// One row of the achievements list: its renderer is the row's panel, lit when unlocked.
public class AchiItem : MonoBehaviour
{
	internal Transform _transform;
	internal string title;
	internal string desc;
	internal bool unlocked;
	
	void Awake()
	{
		_transform = transform;
	}
	
	public void Setup(bool unlocked, string title, string desc)
	{
		this.title = title;
		this.desc = desc;
		update(unlocked);
	}
	
	public void update(bool unlocked)
	{
		this.unlocked = unlocked;
		renderer.material.SetColor("_Color", unlocked ? Color.white : Color.gray);
	}
}
