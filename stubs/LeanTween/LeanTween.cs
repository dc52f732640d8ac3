// Stand-in for the LeanTween tween library: move, moveY and moveLocal along a four-point Bézier
// path, linear or ease-out-back, advanced by the engine stand-in's frame loop in scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject objeto;
    internal float duracion, transcurrido;
    internal Action<float> aplicar;
    internal Func<float, float> curva = t => t;

    public LTDescr setEaseOutBack()
    {
        const float c1 = 1.70158f, c3 = c1 + 1;
        curva = t => 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
        return this;
    }
}

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 desde = gameObject.transform.position;
        return Nuevo(gameObject, time, k => gameObject.transform.position = k >= 1 ? to : desde + (to - desde) * k);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        float desde = gameObject.transform.position.y;
        return Nuevo(gameObject, time, k =>
        {
            Vector3 p = gameObject.transform.position;
            p.y = k >= 1 ? to : desde + (to - desde) * k;
            gameObject.transform.position = p;
        });
    }

    /// <summary>A cubic Bézier in local space from point 0 to point 3, points 1 and 2 shaping it.</summary>
    public static LTDescr moveLocal(GameObject gameObject, Vector3[] to, float time) =>
        Nuevo(gameObject, time, k => gameObject.transform.localPosition = k >= 1 ? to[3]
            : to[0] * ((1 - k) * (1 - k) * (1 - k)) + to[1] * (3 * (1 - k) * (1 - k) * k) + to[2] * (3 * (1 - k) * k * k) + to[3] * (k * k * k));

    static LTDescr Nuevo(GameObject objeto, float duracion, Action<float> aplicar)
    {
        var tween = new LTDescr { objeto = objeto, duracion = duracion, aplicar = aplicar };
        tweens.Add(tween);
        return tween;
    }

    /// <summary>Moves every tween on; one whose object is gone stops quietly.</summary>
    internal static void Avanzar(float dt)
    {
        foreach (var tween in tweens.ToList())
        {
            tween.transcurrido += dt;
            bool fin = tween.transcurrido >= tween.duracion - 1e-5f;
            if (tween.objeto != null) tween.aplicar(fin ? 1 : tween.curva(tween.transcurrido / tween.duracion));
            if (fin || tween.objeto == null) tweens.Remove(tween);
        }
    }
}
