// Stand-in for the mesh-shattering toolkit's ShatterScheduler, ShatterTask, SplitTask, UvMapper base and Edge:
// queued tasks run on the next frames; each task hands its point or planes to the target's ShatterTool by message.
using System.Collections.Generic;
using UnityEngine;

public class ShatterScheduler : MonoBehaviour
{
	readonly Queue<IShatterTask> tasks = new Queue<IShatterTask>();

	public void AddTask(IShatterTask task)
	{
		tasks.Enqueue(task);
	}

	void Update()
	{
		for (int n = tasks.Count; n > 0; n--)
		{
			tasks.Dequeue().Run();
		}
	}
}

public class ShatterTask : IShatterTask
{
	readonly GameObject target;
	readonly Vector3 point;

	public ShatterTask(GameObject gameObject, Vector3 point)
	{
		target = gameObject;
		this.point = point;
	}

	public void Run()
	{
		if (target != null)
		{
			target.SendMessage("Shatter", point, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class SplitTask : IShatterTask
{
	readonly GameObject target;
	readonly Plane[] planes;

	public SplitTask(GameObject gameObject, Plane[] planes)
	{
		target = gameObject;
		this.planes = planes;
	}

	public void Run()
	{
		if (target != null)
		{
			target.SendMessage("Split", planes, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// Maps the points of a cut face to tangents and UVs for both sides of the cut; the game's mappers override Map.
public abstract class UvMapper : MonoBehaviour
{
	public abstract void Map(IList<Vector3> points, Vector3 planeNormal, out Vector4[] tangentsA, out Vector4[] tangentsB, out Vector2[] uvsA, out Vector2[] uvsB);
}

// An edge of a hull, as EdgeHit (src/ShatterTypes.cs) names it; the stand-in builds no hulls.
public class Edge
{
}
