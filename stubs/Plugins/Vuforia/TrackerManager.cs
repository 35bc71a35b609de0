// Stand-in for the Vuforia SDK's TrackerManager, Tracker and ObjectTracker (no image recognition): keeps trackers and datasets.
using System;
using System.Collections.Generic;

namespace Vuforia
{
    /// <summary>
    /// Holds one tracker per type. VuforiaBehaviour initialises the ObjectTracker when Vuforia starts, so
    /// GetTracker gives null before that.
    /// </summary>
    public class TrackerManager
    {
        private static TrackerManager sInstance;

        public static TrackerManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new TrackerManager();
                }
                return sInstance;
            }
        }

        private readonly Dictionary<Type, Tracker> mTrackers = new Dictionary<Type, Tracker>();

        public T GetTracker<T>() where T : Tracker
        {
            Tracker tracker;
            mTrackers.TryGetValue(typeof(T), out tracker);
            return tracker as T;
        }

        /// <summary>
        /// Gives the existing tracker of that type, or makes it.
        /// </summary>
        public T InitTracker<T>() where T : Tracker
        {
            T tracker = GetTracker<T>();
            if (tracker == null)
            {
                tracker = (T)Activator.CreateInstance(typeof(T), true);
                mTrackers[typeof(T)] = tracker;
            }
            return tracker;
        }

        /// <summary>
        /// Stops and removes the tracker of that type; an ObjectTracker destroys its datasets first.
        /// </summary>
        public bool DeinitTracker<T>() where T : Tracker
        {
            T tracker = GetTracker<T>();
            if (tracker == null)
            {
                return false;
            }
            tracker.Stop();
            ObjectTracker objectTracker = tracker as ObjectTracker;
            if (objectTracker != null)
            {
                objectTracker.DestroyAllDataSets(false);
            }
            mTrackers.Remove(typeof(T));
            return true;
        }
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; }

        public virtual bool Start()
        {
            IsActive = true;
            return true;
        }

        public virtual void Stop()
        {
            IsActive = false;
        }
    }

    /// <summary>
    /// Creates, activates, deactivates and destroys datasets. Activating a loaded dataset makes its target
    /// objects (see DataSet).
    /// </summary>
    public class ObjectTracker : Tracker
    {
        private readonly List<DataSet> mDataSets = new List<DataSet>();
        private readonly List<DataSet> mActiveDataSets = new List<DataSet>();

        protected ObjectTracker()
        {
        }

        public DataSet CreateDataSet()
        {
            DataSet dataSet = new DataSet();
            mDataSets.Add(dataSet);
            return dataSet;
        }

        /// <summary>
        /// Fails for a dataset of another tracker, one not loaded, or one already active.
        /// </summary>
        public bool ActivateDataSet(DataSet dataSet)
        {
            if (dataSet == null || !mDataSets.Contains(dataSet) || !dataSet.IsLoaded
                || mActiveDataSets.Contains(dataSet))
            {
                return false;
            }
            mActiveDataSets.Add(dataSet);
            dataSet.CreateTrackableBehaviours();
            return true;
        }

        public bool DeactivateDataSet(DataSet dataSet)
        {
            return mActiveDataSets.Remove(dataSet);
        }

        public IEnumerable<DataSet> GetDataSets()
        {
            return mDataSets.ToArray();
        }

        /// <summary>
        /// An active dataset must be deactivated first. With destroyTrackables its target objects go too.
        /// </summary>
        public bool DestroyDataSet(DataSet dataSet, bool destroyTrackables)
        {
            if (dataSet == null || mActiveDataSets.Contains(dataSet) || !mDataSets.Remove(dataSet))
            {
                return false;
            }
            if (destroyTrackables)
            {
                dataSet.DestroyTrackableBehaviours();
            }
            return true;
        }

        public void DestroyAllDataSets(bool destroyTrackables)
        {
            mActiveDataSets.Clear();
            foreach (DataSet dataSet in mDataSets.ToArray())
            {
                DestroyDataSet(dataSet, destroyTrackables);
            }
        }
    }
}
