/*
 * Copies a GameObject's name, tag, layer, hide flags, active state and local transform into
 * private fields in Serialize. OnSynchronized writes back each field that HasSynchronized reports,
 * then enables every Behaviour on the object.
 */
using UnityEngine;
using TQSerialization;

[SerializeFlags.All]
public sealed class SerializeState : TQSBehaviour {
	
	private string g_name;
	private string g_tag;
	private int g_layer;
	private bool g_active;
	private string g_hideFlags;
	
	private Vector3 t_position;
	private Quaternion t_rotation;
	private Vector3 t_scale;
	
	//HOTFIX: Due to some reason, the enabled behaviours are reset to disabled.
	protected override void OnSynchronized() {
		// Each check passes its field's name as a string, so renaming a field means changing the
		// matching string here too.
		if (HasSynchronized ("g_name"))
			gameObject.name = g_name;
		
		if (HasSynchronized ("g_tag"))
			gameObject.tag = g_tag;
		
		if (HasSynchronized ("g_layer"))
			gameObject.layer = g_layer;
		
		// Hide flags are stored as their enum name string, made by ToString in Serialize and
		// parsed back by Enum.Parse.
		if (HasSynchronized ("g_hideFlags"))
			gameObject.hideFlags = (HideFlags)System.Enum.Parse(typeof(HideFlags), g_hideFlags);
		
		if (HasSynchronized ("g_active"))
			gameObject.SetActive(g_active);
		
		if (HasSynchronized ("t_position"))
			transform.localPosition = t_position;
			
		if (HasSynchronized ("t_rotation"))
			transform.localRotation = t_rotation;
		
		if (HasSynchronized ("t_scale"))
			transform.localScale = t_scale;

		Behaviour[] behaviours = gameObject.GetComponents<Behaviour>();

		foreach (Behaviour beh in behaviours)
			beh.enabled = true;
	}
	
	/// <summary>
	/// Transform values are read in local space, to match the local setters used when they are
	/// restored.
	/// </summary>
	protected override void Serialize() {
		g_name = gameObject.name;
		g_tag = gameObject.tag;
		g_layer = gameObject.layer;
		g_hideFlags = gameObject.hideFlags.ToString();
		g_active = gameObject.activeSelf;
		
		t_position = transform.localPosition;
		t_rotation = transform.localRotation;
		t_scale = transform.localScale;
	}

}
