using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace TQSerialization
{
	public abstract class TQSBehaviour : MonoBehaviour
	{
		// The saved values of every TQSBehaviour for the run, by GameObject name and behaviour type.
		private static Dictionary<(string, Type), Dictionary<FieldInfo, object>> store = new Dictionary<(string, Type), Dictionary<FieldInfo, object>> ();

		private HashSet<string> synchronized = new HashSet<string> ();

		/// <summary>
		/// <para>Copies the live state into the fields that are saved.</para>
		/// </summary>
		protected abstract void Serialize ();

		/// <summary>
		/// <para>Called after a load has set the fields.</para>
		/// </summary>
		protected virtual void OnSynchronized ()
		{
		}

		/// <summary>
		/// <para>True when the last load set the field "field".</para>
		/// </summary>
		protected bool HasSynchronized (string field)
		{
			return synchronized.Contains (field);
		}

		public void Save ()
		{
			Serialize ();

			Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object> ();

			foreach (FieldInfo field in SavedFields ())
			{
				values[field] = field.GetValue (this);
			}

			store[(gameObject.name, GetType ())] = values;
		}

		public void Load ()
		{
			Dictionary<FieldInfo, object> values;

			if (!store.TryGetValue ((gameObject.name, GetType ()), out values))
				return;

			synchronized.Clear ();

			foreach (KeyValuePair<FieldInfo, object> value in values)
			{
				value.Key.SetValue (this, value.Value);
				synchronized.Add (value.Key.Name);
			}

			OnSynchronized ();
		}

		private void Start ()
		{
			if (!SerializeFlags.IsTypeAttribute (GetType (), typeof(DontLoadAutomatically)))
				Load ();
		}

		// With [SerializeFlags.All] on the class, every field it declares is saved; otherwise only
		// the fields that carry the flag themselves.
		private List<FieldInfo> SavedFields ()
		{
			bool all = SerializeFlags.IsTypeAttribute (GetType (), typeof(SerializeFlags.All));
			List<FieldInfo> fields = new List<FieldInfo> ();

			foreach (FieldInfo field in GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (all || SerializeFlags.IsFieldAttribute (field, typeof(SerializeFlags.All)))
					fields.Add (field);
			}

			return fields;
		}
	}
}
