/*
 * Keeps one NavMeshSurface enabled at a time, chosen by its index among the surfaces under the
 * gameplay controller's location parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System.Linq;
using ZalbeTro.Utils.Extensions;

public class NavigationBaker : Singleton<NavigationBaker>
{
	[SerializeField] private List<NavMeshSurface> navMeshSurfaces;

	protected override void Awake()
	{
		base.Awake();
		// Clearing the serialized list makes SwichNavMesh gather the surfaces on first use,
		// inactive children included.
		navMeshSurfaces = null;
	}

	public void BuildNavMesh(GameObject objectToBake)
	{
	}

	internal void SwichNavMesh(int id)
	{
		if (navMeshSurfaces == null)
		{
			navMeshSurfaces = GamePlayController.Instance.parentLocation.GetComponentsInChildren<NavMeshSurface>(true).ToList();
		}
		foreach (var item in navMeshSurfaces.Enumerated())
		{
			// Only the surface whose index equals id stays enabled; an id outside the list
			// disables them all.
			item.item.enabled = item.index == id;
		}
	}
}
