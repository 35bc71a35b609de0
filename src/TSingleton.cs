/*
 * Lazily builds a single T for each closed generic type by calling T's parameterless non-public
 * constructor through reflection. Creation happens under a lock with double-checked testing.
 */
using System;
using System.Reflection;
using UnityEngine;

public class TSingleton<T> where T : class
{
    private static readonly object syslock = new object();
    private static T _instance;

    public static readonly Type[] EmptyTypes = new Type[]{};
    public TSingleton()
    {

    }

    public static T Instance
    {
        get
        {
            // The outer check skips the lock once the instance exists. The inner one stops two
            // threads that both passed the outer check from each building an instance.
            if (_instance == null)
            {
                lock (syslock)
                {
                    if (_instance == null)
                    {
                        // Only NonPublic is searched, so a T that has just a public parameterless
                        // constructor also throws here.
                        ConstructorInfo ci = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, EmptyTypes, null);
                        if (ci == null)
                        {
                            throw new InvalidOperationException("class must contain a private constructor");
                        }
						_instance = (T)ci.Invoke(null);
                    }

                }
            }
            return _instance;
        }
    }
}
