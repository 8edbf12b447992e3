/*
 * Keeps a static 8 by 8 spatial grid over the level's x-z plane, with separate lists per entity
 * kind in each cell, so nearby-entity queries scan only a few cells. Entities are placed and moved
 * through UpdatePos and leave through RemoveEntity. The three query methods share one pattern:
 * find the cells the search radius can reach, skip those it misses, then filter each item by exact
 * squared distance. Init must run before anything else, and every call overwrites the static
 * scratch coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager {
	public enum GridEntities {
		PLAYER, NPC, PICKUP, STAT_PIP, CRATE, NPC_PIP
	};

	/// <summary>
	/// gridCellSize is 130 / 8 = 16 by integer division, so the eight cells cover 128 units
	/// starting at -65.
	/// </summary>
	const int gridDivisions = 8;
	const int levelSize = 130;
	const int levelHalfWidth = levelSize / 2;
	const int gridCellSize = levelSize / gridDivisions;

	/// <summary>
	/// Scratch objects reused to avoid allocations; each call overwrites them, so calls must not be
	/// nested or run concurrently.
	/// </summary>
	static CellContents[,] cellContents;
	static GridCoords tempGridCoords = new GridCoords();
	static GridCoords tempGridCoords2 = new GridCoords();
	static Vector2 tempPosition;

	public static void Init() {
		cellContents = new CellContents[gridDivisions,gridDivisions];
		tempPosition = Helpers.Vec3Zero;
		for(int xi = 0; xi < gridDivisions; xi++) {
			for(int yi = 0; yi < gridDivisions; yi++) {
				cellContents[xi,yi] = new CellContents();
			}
		}
	}

	/// <summary>
	/// Recomputes the item's cell and changes lists only when it differs from the stored one. A
	/// negative stored x means the item is in no list yet, so it is only added. Positions outside
	/// the grid return early, leaving the item in its old cell with its old coordinates.
	/// </summary>
	public static void UpdatePos(GridEntities a_entityType, IGridItem a_item) {
		GetGridCoords(a_item.position, ref tempGridCoords);
		if(!tempGridCoords.Equals(a_item.gridCoords)) {
			if(tempGridCoords.x < 0 || tempGridCoords.y < 0 || tempGridCoords.x >= gridDivisions || tempGridCoords.y >= gridDivisions)
				return;
			switch(a_entityType) {
				case GridEntities.PLAYER:
					if(a_item.gridCoords.x >= 0)
						cellContents[a_item.gridCoords.x,a_item.gridCoords.y].players.Remove(a_item);
					cellContents[tempGridCoords.x,tempGridCoords.y].players.Add(a_item);
					break;
				case GridEntities.NPC:
					if(a_item.gridCoords.x >= 0)
						cellContents[a_item.gridCoords.x,a_item.gridCoords.y].npcs.Remove(a_item);
					cellContents[tempGridCoords.x,tempGridCoords.y].npcs.Add(a_item);
					break;
				case GridEntities.PICKUP:
					if(a_item.gridCoords.x >= 0)
						cellContents[a_item.gridCoords.x,a_item.gridCoords.y].pickups.Remove(a_item);
					cellContents[tempGridCoords.x,tempGridCoords.y].pickups.Add(a_item);
					break;
				case GridEntities.STAT_PIP:
					if(a_item.gridCoords.x >= 0)
						cellContents[a_item.gridCoords.x,a_item.gridCoords.y].statPips.Remove(a_item);
					cellContents[tempGridCoords.x,tempGridCoords.y].statPips.Add(a_item);
					break;
				case GridEntities.CRATE:
					if(a_item.gridCoords.x >= 0)
						cellContents[a_item.gridCoords.x,a_item.gridCoords.y].crates.Remove(a_item);
					cellContents[tempGridCoords.x,tempGridCoords.y].crates.Add(a_item);
					break;
				case GridEntities.NPC_PIP:
					if(a_item.gridCoords.x >= 0)
						cellContents[a_item.gridCoords.x,a_item.gridCoords.y].npcPips.Remove(a_item);
					cellContents[tempGridCoords.x,tempGridCoords.y].npcPips.Add(a_item);
					break;
				default:
					throw new UnityException("Unhandled GridEntity " + a_entityType);
			}

			// GridCoords is a class, so writing through the gridCoords getter updates the item's
			// own instance.
			a_item.gridCoords.x = tempGridCoords.x;
			a_item.gridCoords.y = tempGridCoords.y;
		}
	}

	public static void RemoveEntity(GridEntities a_entityType, IGridItem a_item) {
		// Items never placed on the grid have negative coordinates and are left alone.
		if(a_item.gridCoords.x < 0 || a_item.gridCoords.y < 0)
			return;

		List<IGridItem> objects = GetListFromEntityTypeAndGridIndices(a_item.gridCoords.x, a_item.gridCoords.y, a_entityType);
		if(objects.Contains(a_item))
			objects.Remove(a_item);
		// Resetting to -1 marks the item as unregistered, so the next UpdatePos adds it afresh.
		a_item.gridCoords.x = -1;
		a_item.gridCoords.y = -1;
	}

	/// <summary>
	/// Shifts by 65 and divides by 16. For example, x = 10 gives (10 + 65) / 16 = 4, and x = 64
	/// gives 129 / 16 = 8, which is off the grid. The z coordinate serves as grid y.
	/// </summary>
	private static void GetGridCoords(Vector3 a_position, ref GridCoords a_gridCoords) {
		a_gridCoords.x = ((int) a_position.x + levelHalfWidth)/gridCellSize;
		a_gridCoords.y = ((int) a_position.z + levelHalfWidth)/gridCellSize;
	}

	/// <summary>
	/// Returns the cell's lower-left corner; for example, cell 4 starts at 4 * 16 - 65 = -1.
	/// </summary>
	private static Vector2 GetPositionOfGridCell(GridCoords a_gridCoords) {
		tempPosition.x = a_gridCoords.x*gridCellSize - levelHalfWidth;
		tempPosition.y = a_gridCoords.y*gridCellSize - levelHalfWidth;
		return tempPosition;
	}

	/// <summary>
	/// Fills a_items, cleared first, with every item of one kind strictly within a_radius of a_pos.
	/// </summary>
	public static void GetEntitiesInRadiusOfPosition(Vector3 a_pos, float a_radius, GridEntities a_entityType, ref List<IGridItem> a_items) {
		// Float division then ceiling: a radius of 20 gives ceil(1.25) = 2, so up to 5 by 5 cells
		// are visited, and indices off the grid are skipped.
		int tileRadius = Mathf.CeilToInt(a_radius/gridCellSize);
		GetGridCoords(a_pos, ref tempGridCoords);

		a_items.Clear();

		float radiusSqr = a_radius*a_radius;

		for(int gridXi = tempGridCoords.x - tileRadius; gridXi <= tempGridCoords.x + tileRadius; gridXi++) {
			if(gridXi < 0 || gridXi >= gridDivisions)
				continue;
			for(int gridYi = tempGridCoords.y - tileRadius; gridYi <= tempGridCoords.y + tileRadius; gridYi++) {
				if(gridYi < 0 || gridYi >= gridDivisions)
					continue;
				tempGridCoords2.x = gridXi;
				tempGridCoords2.y = gridYi;

				// The centre cell is always scanned; other cells only when the radius's bounding
				// square overlaps them.
				if((gridXi == tempGridCoords.x && gridYi == tempGridCoords.y) || IsAnyPartOfRadiusInTile(a_pos, a_radius, radiusSqr, tempGridCoords2)) {
					List<IGridItem> objects = GetListFromEntityTypeAndGridIndices(tempGridCoords2.x, tempGridCoords2.y, a_entityType);

					for(int i = 0; i < objects.Count; i++) {
						// Unity's overloaded equality makes destroyed components compare equal to
						// null, so they, and items that are not MonoBehaviours, are skipped.
						if(objects[i] as MonoBehaviour == null)
							continue;

						float sqrDist = (objects[i].position - a_pos).sqrMagnitude;

						if(sqrDist < radiusSqr)
							a_items.Add(objects[i]);
					}
				}
			}
		}
	}

	//Basically identical to the above, but we return on the first closest item, rather than gathering all items (for performance)
	public static IGridItem GetClosestEntityToPositionInRadius(Vector3 a_pos, float a_radius, GridEntities a_entityType, IGridItem a_entityToIgnore, ShouldIgnoreItemDelegate a_shouldIgnoreItem = null) {
		// Scans every candidate cell. Each hit shrinks radiusSqr to its distance, so only strictly
		// closer items replace the best, and ties keep the first found. Returns null when nothing
		// qualifies.
		int tileRadius = Mathf.CeilToInt(a_radius/gridCellSize);
		GetGridCoords(a_pos, ref tempGridCoords);

		float radiusSqr = a_radius*a_radius;
		IGridItem item = null;

		for(int gridXi = tempGridCoords.x - tileRadius; gridXi <= tempGridCoords.x + tileRadius; gridXi++) {
			if(gridXi < 0 || gridXi >= gridDivisions)
				continue;
			for(int gridYi = tempGridCoords.y - tileRadius; gridYi <= tempGridCoords.y + tileRadius; gridYi++) {
				if(gridYi < 0 || gridYi >= gridDivisions)
					continue;
				tempGridCoords2.x = gridXi;
				tempGridCoords2.y = gridYi;

				if((gridXi == tempGridCoords.x && gridYi == tempGridCoords.y) || IsAnyPartOfRadiusInTile(a_pos, a_radius, radiusSqr, tempGridCoords2)) {
					List<IGridItem> objects = GetListFromEntityTypeAndGridIndices(tempGridCoords2.x, tempGridCoords2.y, a_entityType);

					for(int i = 0; i < objects.Count; i++) {
						if(objects[i] == a_entityToIgnore || objects[i] == null)
							continue;

						// Destroyed entries are overwritten with null in the cell list itself, and
						// later scans skip them by the null check above.
						if(objects[i] as MonoBehaviour == null) {
							objects[i] = null;
							continue;
						}

						if(a_shouldIgnoreItem != null && a_shouldIgnoreItem(objects[i]))
							continue;

						float sqrDist = (objects[i].position - a_pos).sqrMagnitude;
						if(sqrDist < radiusSqr) {
							item = objects[i];
							radiusSqr = sqrDist;
						}
					}
				}
			}
		}
		return item;
	}

	//Basically identical to the above, but we return on the entity with the CLOSEST HEALTH
	public static IGridItem GetClosestEntityToHealthInRadius(Vector3 a_pos, float a_radius, GridEntities a_entityType, IGridItem a_entityToIgnore, ShouldIgnoreItemDelegate a_shouldIgnoreItem = null) {
		int tileRadius = Mathf.CeilToInt(a_radius/gridCellSize);
		GetGridCoords(a_pos, ref tempGridCoords);

		float radiusSqr = a_radius*a_radius;
		IGridItem item = null;

		// -1 means no player is chosen yet; afterwards it holds the lowest health seen.
		float healthSqr = -1;

		for(int gridXi = tempGridCoords.x - tileRadius; gridXi <= tempGridCoords.x + tileRadius; gridXi++) {
			if(gridXi < 0 || gridXi >= gridDivisions)
				continue;
			for(int gridYi = tempGridCoords.y - tileRadius; gridYi <= tempGridCoords.y + tileRadius; gridYi++) {
				if(gridYi < 0 || gridYi >= gridDivisions)
					continue;
				tempGridCoords2.x = gridXi;
				tempGridCoords2.y = gridYi;

				if((gridXi == tempGridCoords.x && gridYi == tempGridCoords.y) || IsAnyPartOfRadiusInTile(a_pos, a_radius, radiusSqr, tempGridCoords2)) {
					List<IGridItem> objects = GetListFromEntityTypeAndGridIndices(tempGridCoords2.x, tempGridCoords2.y, a_entityType);

					for(int i = 0; i < objects.Count; i++) {
						if(objects[i] == a_entityToIgnore || objects[i] == null)
							continue;

						if(objects[i] as MonoBehaviour == null) {
							objects[i] = null;
							continue;
						}

						if(a_shouldIgnoreItem != null && a_shouldIgnoreItem(objects[i]))
							continue;

						float sqrDist = (objects[i].position - a_pos).sqrMagnitude;
						if(sqrDist < radiusSqr) {
							//Currently only being used for healing so we make assumptions about item type
							Player player = objects[i] as Player;
							// Only Player items count. radiusSqr stays fixed, so any player within
							// the radius is a candidate, and the lowest health is kept, with ties
							// going to the first found.
							if(player != null) {
								if(healthSqr > 0) {
									if(player.health < healthSqr) {
										item = objects[i];
										healthSqr = player.health;
									}
								}else if(healthSqr < 0) {
									item = objects[i];
									healthSqr = player.health;
								}
							}
						}
					}
				}
			}
		}
		return item;
	}

	//Checks if any part of a position with a radius lies within a grid tile
	private static bool IsAnyPartOfRadiusInTile(Vector3 a_pos, float a_radius, float a_sqrRadius, GridCoords a_gridTile) {
		// Compares the circle's bounding square with the tile axis by axis: on each axis the
		// square must cross the tile's low edge, cross its high edge or lie strictly inside. The
		// square can reach tiles the circle misses, so callers still check each item's distance.
		float minX = a_pos.x - a_radius;
		float maxX = a_pos.x + a_radius;
		float maxY = a_pos.z + a_radius;
		float minY = a_pos.z - a_radius;

		Vector2 position = GetPositionOfGridCell(a_gridTile);
		float left = position.x;
		float right = position.x + gridCellSize;
		float down = position.y;
		float up = position.y + gridCellSize;

		if((minX < left && maxX > left) || (minX < right && maxX > right) || (minX > left && maxX < right)) {
			if((minY < up && maxY > up) || (minY < down && maxY > down) || (minY > down && maxY < up))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Logs every entry of one kind with its cell indices; null entries include those the
	/// closest-entity queries cleared after their objects were destroyed.
	/// </summary>
	private static void DebugPrintAllEntitiesOfType(GridEntities a_entityType) {
		Debug.Log("--------------------------------------------------");
		Debug.Log("Debug Printing All Entities of Type!");
		Debug.Log("--------------------------------------------------");
		for(int xi = 0; xi < gridDivisions; xi++) {
			for(int yi = 0; yi < gridDivisions; yi++) {
				List<IGridItem> items = GetListFromEntityTypeAndGridIndices(xi, yi, a_entityType);
				for(int i = 0; i < items.Count; i++) {
					if(items[i] == null)
						Debug.Log("Null entity: " + xi + "-" + yi);
					else if(a_entityType == GridEntities.PLAYER)
						Debug.Log("Valid entity: " + (items[i] as Player).controller.PlayerId + " " + xi + "-" + yi);
					else
						Debug.Log("Valid entity: " + xi + "-" + yi);
				}
			}
		}
	}

	/// <summary>
	/// Maps an entity kind to that cell's list; callers change the returned list directly.
	/// </summary>
	private static List<IGridItem> GetListFromEntityTypeAndGridIndices(int a_xIndex, int a_yIndex, GridEntities a_entityType) {
		switch(a_entityType) {
			case GridEntities.PLAYER:
				return cellContents[a_xIndex,a_yIndex].players;
			case GridEntities.NPC:
				return cellContents[a_xIndex,a_yIndex].npcs;
			case GridEntities.PICKUP:
				return cellContents[a_xIndex,a_yIndex].pickups;
			case GridEntities.STAT_PIP:
				return cellContents[a_xIndex,a_yIndex].statPips;
			case GridEntities.CRATE:
				return cellContents[a_xIndex,a_yIndex].crates;
			case GridEntities.NPC_PIP:
				return cellContents[a_xIndex,a_yIndex].npcPips;
			default:
				throw new UnityException("Unhandled GridEntity " + a_entityType);
		}
	}

	public interface IGridItem {
		GridCoords gridCoords { get; }
		Vector3 position { get; }
	}

	public delegate bool ShouldIgnoreItemDelegate(IGridItem a_item);

	/// <summary>
	/// Holds one list per GridEntities kind; UpdatePos and GetListFromEntityTypeAndGridIndices both
	/// need a new case when a kind is added.
	/// </summary>
	class CellContents {
		public List<IGridItem> players = new List<IGridItem>();
		public List<IGridItem> npcs = new List<IGridItem>();
		public List<IGridItem> pickups = new List<IGridItem>();
		public List<IGridItem> statPips = new List<IGridItem>();
		public List<IGridItem> crates = new List<IGridItem>();
		public List<IGridItem> npcPips = new List<IGridItem>();
	}

	[Serializable]
	public class GridCoords {
		/// <summary>
		/// -1 on both axes means the item is in no cell.
		/// </summary>
		public int x = -1;
		public int y = -1;

		/// <summary>
		/// Overloads rather than overrides Equals, so it applies only when the argument is
		/// statically a GridCoords; a null argument throws.
		/// </summary>
		public bool Equals(GridCoords other) {
			return x == other.x && y == other.y;
		}
	}
}
