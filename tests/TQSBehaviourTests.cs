/*
 * Tests TQSBehaviour through the UnityEngine classes. Save stores the values under the object's
 * name and the behaviour's type in a static dictionary that outlives each test, so every test uses
 * its own object name. AddComponent runs Start at once, and Start loads unless the class carries
 * DontLoadAutomatically. Flagged counts its OnSynchronized calls and exposes HasSynchronized to
 * the tests.
 */
using TQSerialization;
using UnityEngine;
using Xunit;

public class TQSBehaviourTests : EngineTest
{
    /// <summary>
    /// Saves only its flagged field and loads only when asked.
    /// </summary>
    [DontLoadAutomatically]
    public class Flagged : TQSBehaviour
    {
        /// <summary>
        /// The class carries no SerializeFlags.All, so only this field is saved; synchronizations
        /// is not saved either, so a load never overwrites the counter.
        /// </summary>
        [SerializeFlags.All]
        public int flagged;
        public int unflagged;
        public int synchronizations;

        /// <summary>
        /// Empty because the tests set the saved field directly, so the fields already hold the
        /// state to store.
        /// </summary>
        protected override void Serialize()
        {
        }

        protected override void OnSynchronized()
        {
            synchronizations++;
        }

        public bool Synchronized(string field)
        {
            return HasSynchronized(field);
        }
    }

    [Fact]
    public void SerializeState_SavedObject_IsRestoredOnANewObjectsStart()
    {
        GameObject saved = new GameObject("Door");
        saved.tag = "Exit";
        saved.layer = 4;
        saved.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable;
        saved.transform.localPosition = new Vector3(1, 2, 3);
        saved.transform.localRotation = new Quaternion(0, 0.6f, 0, 0.8f);
        saved.transform.localScale = new Vector3(2, 2, 2);
        SerializeState state = saved.AddComponent<SerializeState>();
        saved.SetActive(false);
        state.enabled = false;
        state.Save();

        GameObject restored = new GameObject("Door");
        // This behaviour is added before SerializeState because AddComponent runs Start at once,
        // so it must already be on the object when SerializeState loads.
        restored.AddComponent<MonoBehaviour>().enabled = false;
        restored.AddComponent<SerializeState>();

        Assert.Equal("Exit", restored.tag);
        Assert.Equal(4, restored.layer);
        Assert.Equal(HideFlags.HideInHierarchy | HideFlags.NotEditable, restored.hideFlags);
        Assert.False(restored.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), restored.transform.localPosition);
        Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), restored.transform.localRotation);
        Assert.Equal(new Vector3(2, 2, 2), restored.transform.localScale);
        Assert.All(restored.GetComponents<Behaviour>(), behaviour => Assert.True(behaviour.enabled));
    }

    [Fact]
    public void DontLoadAutomatically_KeepsItsValuesOnStart_AndTakesThemOnLoad()
    {
        Flagged saved = new GameObject("Lever").AddComponent<Flagged>();
        saved.flagged = 7;
        saved.Save();

        // DontLoadAutomatically makes Start skip Load, so the value stays 0 until Load is called,
        // and that one load gives exactly one OnSynchronized.
        Flagged restored = new GameObject("Lever").AddComponent<Flagged>();
        Assert.Equal(0, restored.flagged);

        restored.Load();
        Assert.Equal(7, restored.flagged);
        Assert.Equal(1, restored.synchronizations);
    }

    [Fact]
    public void WithoutSerializeFlagsAll_OnlyFlaggedFieldsAreSaved()
    {
        Flagged saved = new GameObject("Switch").AddComponent<Flagged>();
        saved.flagged = 7;
        saved.unflagged = 8;
        saved.Save();

        Flagged restored = new GameObject("Switch").AddComponent<Flagged>();
        restored.Load();

        // Load copies only the stored field, so unflagged keeps 0 and HasSynchronized reports
        // flagged alone by its name.
        Assert.Equal(0, restored.unflagged);
        Assert.True(restored.Synchronized("flagged"));
        Assert.False(restored.Synchronized("unflagged"));
    }

    [Fact]
    public void Load_WithNothingStored_CallsNoOnSynchronized()
    {
        Flagged behaviour = new GameObject("Never saved").AddComponent<Flagged>();
        // Nothing is stored under this name and type, so Load returns before it clears the set or
        // calls OnSynchronized.
        behaviour.Load();

        Assert.Equal(0, behaviour.synchronizations);
    }
}
