/*
 * Provides a lazily built singleton base class and an editor helper that rescales particle
 * systems. Singleton2 creates its single instance on the first Instance() call through reflection.
 * PSScale acts only when Unity resets the component.
 */
using UnityEngine;

public abstract class Singleton2<T> where T : Singleton2<T>
{
    protected static T instance;

    public static T Instance()
    {
        if (instance == null)
        {
            // Only non-public instance constructors are searched. A subclass must therefore
            // declare a private or protected parameterless constructor, or the exception below is
            // thrown.
            System.Reflection.ConstructorInfo[] ctors = typeof(T).GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            System.Reflection.ConstructorInfo ctor = System.Array.Find(ctors, c => c.GetParameters().Length == 0);
            if (ctor == null)
            {
                throw new System.Exception("Non-public ctor() not found!");
            }

            instance = ctor.Invoke(null) as T;
        }

        return instance;
    }

    protected Singleton2(){}
}

public class PSScale : MonoBehaviour
{
    ParticleSystem[] ps;
    float psScaleFloat = 1.6f;

    void Reset()
    {
        // Unity calls Reset in the editor when the component is added or reset.
        // GetComponentsInChildren also returns a system on this object itself.
        foreach (ParticleSystem particle in transform.GetComponentsInChildren<ParticleSystem>())
        {
            var mainPs = particle.main;
            // Local mode makes each system follow its own transform scale, which is set to 1.6 on
            // every axis.
            mainPs.scalingMode = ParticleSystemScalingMode.Local;
            particle.transform.localScale = new Vector3(psScaleFloat, psScaleFloat, psScaleFloat);
            
            Debug.Log("------------->");
        }
    }


}
