/*
 * Builds a platform from theme prefabs. A left end piece, m_Units middle pieces and a right end
 * piece go under a child scaler, and the scaler is then scaled so the walkable span equals Width.
 * Decorations are then scattered above and below the platform. In pregenerate mode, pieces are
 * instantiated at once and detached from the object pool; otherwise they are spawned from the
 * pool, roughly one per frame. Static indices shared by every platform cycle through the prefab
 * lists and the decoration hole pattern.
 */
using System;
using System.Collections;
using UnityEngine;
namespace DorneBex
{
	public class Plattform : MonoBehaviour
	{
		/// <summary>
		/// This is the target walkable width. The end pieces and all middle pieces are scaled
		/// together to fit it.
		/// </summary>
		public int Width
		{
			get
			{
				return this.m_Units * Constants.UNIT2WIDTH;
			}
		}

		private void Awake()
		{
			// Child 0 must be the scaler that holds all pieces.
			this.m_Scaler = base.transform.GetChild(0);
		}

		private void Start()
		{
			// Start builds the platform only in pregenerate mode. Otherwise InitPlattform must be
			// called with the unit count.
			if (GameConfiguration.Instance.IsPregeneratePlattforms)
			{
				base.StartCoroutine("InitCoroutine");
			}
		}

		public void InitPlattform(int in_Units)
		{
			this.m_Units = in_Units;
			base.StartCoroutine("InitCoroutine");
		}

		private IEnumerator InitCoroutine()
		{
			this.m_Scaler.localScale = Vector3.one;
			this.m_Scaler.localPosition = Vector3.zero;
			Vector3 l_Position = base.transform.position;
			float l_TotalWidth = 0f;
			// Left and right ends share g_EndPieceIndex. It wraps to 0 once it passes the current
			// list's length.
			if (ThemesManager.Instance.GetPrefabs(this.m_LeftEndPieceType).Length <= Plattform.g_EndPieceIndex)
			{
				Plattform.g_EndPieceIndex = 0;
			}
			GameObject l_Piece = (!GameConfiguration.Instance.IsPregeneratePlattforms) ? ObjectPool.Instance.Spawn(ThemesManager.Instance.GetPrefabs(this.m_LeftEndPieceType)[Plattform.g_EndPieceIndex].Prefab, l_Position, Quaternion.identity, Vector3.one) : UnityEngine.Object.Instantiate<GameObject>(ThemesManager.Instance.GetPrefabs(this.m_LeftEndPieceType)[Plattform.g_EndPieceIndex].Prefab, l_Position, Quaternion.identity);
			l_Piece.transform.parent = this.m_Scaler;
			Plattform.g_EndPieceIndex++;
			float l_Width = Utils.GetWidth(l_Piece.transform);
			l_Position += new Vector3(l_Width, 0f, 0f);
			PlattformCorner l_Corner = l_Piece.GetComponent<PlattformCorner>();
			l_TotalWidth += l_Corner.ActiveWidth;
			// l_Offset is the left corner's active width minus its full width. It is negative when
			// part of the corner lies outside the walkable span, and it is later used to shift the
			// scaler.
			float l_Offset = l_Corner.ActiveWidth - l_Width;
			if (GameConfiguration.Instance.IsPregeneratePlattforms)
			{
				// Instantiated pieces are untracked from ObjectPool and lose their ReturnToPool
				// component. Pooled pieces instead yield one frame each.
				ReturnToPool l_ReturnToPool = l_Piece.GetComponent<ReturnToPool>();
				ObjectPool.Instance.UnTrackObject(l_ReturnToPool);
				UnityEngine.Object.Destroy(l_ReturnToPool);
			}
			else
			{
				yield return 0;
			}
			for (int i = 0; i < this.m_Units; i++)
			{
				if (ThemesManager.Instance.GetPrefabs(this.m_MiddlePieceType).Length <= Plattform.g_MiddlePieceIndex)
				{
					Plattform.g_MiddlePieceIndex = 0;
				}
				l_Piece = ((!GameConfiguration.Instance.IsPregeneratePlattforms) ? ObjectPool.Instance.Spawn(ThemesManager.Instance.GetPrefabs(this.m_MiddlePieceType)[Plattform.g_MiddlePieceIndex].Prefab, l_Position, Quaternion.identity, Vector3.one) : UnityEngine.Object.Instantiate<GameObject>(ThemesManager.Instance.GetPrefabs(this.m_MiddlePieceType)[Plattform.g_MiddlePieceIndex].Prefab, l_Position, Quaternion.identity));
				Plattform.g_MiddlePieceIndex++;
				l_Piece.transform.parent = this.m_Scaler;
				// Middle pieces advance by exactly UNIT2WIDTH, whatever their measured width.
				l_Width = Constants.UNIT2WIDTH;
				l_Position += new Vector3(l_Width, 0f, 0f);
				l_TotalWidth += l_Width;
				if (!GameConfiguration.Instance.IsPregeneratePlattforms)
				{
					yield return 0;
				}
				else
				{
					ReturnToPool l_ReturnToPool = l_Piece.GetComponent<ReturnToPool>();
					ObjectPool.Instance.UnTrackObject(l_ReturnToPool);
					UnityEngine.Object.Destroy(l_ReturnToPool);
				}
			}
			if (ThemesManager.Instance.GetPrefabs(this.m_RightEndPieceType).Length <= Plattform.g_EndPieceIndex)
			{
				Plattform.g_EndPieceIndex = 0;
			}
			l_Piece = ((!GameConfiguration.Instance.IsPregeneratePlattforms) ? ObjectPool.Instance.Spawn(ThemesManager.Instance.GetPrefabs(this.m_RightEndPieceType)[Plattform.g_EndPieceIndex].Prefab, l_Position, Quaternion.identity, Vector3.one) : UnityEngine.Object.Instantiate<GameObject>(ThemesManager.Instance.GetPrefabs(this.m_RightEndPieceType)[Plattform.g_EndPieceIndex].Prefab, l_Position, Quaternion.identity));
			l_Piece.transform.parent = this.m_Scaler;
			Plattform.g_EndPieceIndex++;
			l_Corner = l_Piece.GetComponent<PlattformCorner>();
			l_TotalWidth += l_Corner.ActiveWidth;
			if (GameConfiguration.Instance.IsPregeneratePlattforms)
			{
				ReturnToPool l_ReturnToPool = l_Piece.GetComponent<ReturnToPool>();
				ObjectPool.Instance.UnTrackObject(l_ReturnToPool);
				UnityEngine.Object.Destroy(l_ReturnToPool);
			}
			else
			{
				yield return 0;
			}
			// l_TotalWidth sums both active corner widths and the middle widths. For example, with
			// a unit width of 2 and active corner widths of 1 each, 3 units give a total of 8
			// against a Width of 6, so the scale is 0.75.
			float l_ScaleFactor = this.Width / l_TotalWidth;
			this.m_Scaler.localScale = Vector3.one * l_ScaleFactor;
			// The scaler is lifted to y = 1 and shifted by the scaled left offset, so the walkable
			// span starts at the platform's x.
			this.m_Scaler.localPosition = new Vector3(l_Offset * l_ScaleFactor, 1f, 0f);
			base.StartCoroutine("Decorate", l_ScaleFactor);
			yield break;
		}

		private IEnumerator Decorate(float in_ScaleFactor)
		{
			// Holds one entry per lower slot per unit. Slots skipped as holes stay null.
			this.m_FrontDekos = new SpriteRenderer[this.m_Units * ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerDensitiy];
			for (int i = 0; i < this.m_Units; i++)
			{
				for (int j = 0; j < ThemesManager.Instance.CurrentTheme.PlattformDecoration.UpperDensitiy; j++)
				{
					if (!this.IsHole(i, j, ThemesManager.Instance.CurrentTheme.PlattformDecoration.UpperDensitiy))
					{
						// Each unit has evenly spaced slots, offset by half a slot and jittered.
						// For example, with density 4 and unit width 2, unit 1 slot 2 sits at 2 +
						// 1 + 0.25 = 3.25 before jitter.
						float l_HorizontalOffset = (float)i * Constants.UNIT2WIDTH + (float)j / ThemesManager.Instance.CurrentTheme.PlattformDecoration.UpperDensitiy * Constants.UNIT2WIDTH;
						l_HorizontalOffset += UnityEngine.Random.Range(-1f * ThemesManager.Instance.CurrentTheme.PlattformDecoration.RandomOffset, ThemesManager.Instance.CurrentTheme.PlattformDecoration.RandomOffset);
						l_HorizontalOffset += (float)Constants.UNIT2WIDTH / ThemesManager.Instance.CurrentTheme.PlattformDecoration.UpperDensitiy / 2f;
						// Height is WalkRange plus a random amount up to UpperRange, scaled by
						// hand because decorations are parented to the platform, not the scaler.
						float l_VerticalOffset = UnityEngine.Random.Range(0f, ThemesManager.Instance.CurrentTheme.PlattformDecoration.UpperRange) + ThemesManager.Instance.CurrentTheme.PlattformDecoration.WalkRange;
						l_VerticalOffset *= in_ScaleFactor;
						GameObject l_Decoration = this.SpawnDecoration(l_HorizontalOffset, l_VerticalOffset);
						l_Decoration.GetComponent<SpriteRenderer>().sortingLayerName = Constants.BACKGROUND_DECO_LAYER;
						// The sorting order rises linearly with height: offset 0 maps to -32767,
						// and an offset equal to UpperRange maps to 32767.
						l_Decoration.GetComponent<SpriteRenderer>().sortingOrder = (int)(l_VerticalOffset * 65534f / ThemesManager.Instance.CurrentTheme.PlattformDecoration.UpperRange - 32767f);
						if (GameConfiguration.Instance.IsPregeneratePlattforms)
						{
							ReturnToPool l_ReturnToPool = l_Decoration.GetComponent<ReturnToPool>();
							ObjectPool.Instance.UnTrackObject(l_ReturnToPool);
							UnityEngine.Object.Destroy(l_ReturnToPool);
						}
						else
						{
							yield return 0;
						}
					}
				}
				for (int j = 0; j < ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerDensitiy; j++)
				{
					if (!this.IsHole(i, j, ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerDensitiy))
					{
						float l_HorizontalOffset = (float)i * Constants.UNIT2WIDTH + (float)j / ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerDensitiy * Constants.UNIT2WIDTH;
						l_HorizontalOffset += UnityEngine.Random.Range(-1f * ThemesManager.Instance.CurrentTheme.PlattformDecoration.RandomOffset, ThemesManager.Instance.CurrentTheme.PlattformDecoration.RandomOffset);
						l_HorizontalOffset += (float)Constants.UNIT2WIDTH / ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerDensitiy / 2f;
						// Foreground decorations sit below the walk line; the offset range maps
						// across -32767..32767 too, so lower decorations draw earlier.
						float l_VerticalOffset = -1f * UnityEngine.Random.Range(0f, ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerRange);
						l_VerticalOffset *= in_ScaleFactor;
						GameObject l_Decoration = this.SpawnDecoration(l_HorizontalOffset, l_VerticalOffset);
						l_Decoration.GetComponent<SpriteRenderer>().sortingLayerName = Constants.FOREGROUND_DECO_LAYER;
						l_Decoration.GetComponent<SpriteRenderer>().sortingOrder = (int)(l_VerticalOffset * 65534f / ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerRange + 32767f);
						// Stored by unit and slot so that DisplaceFrontDeco can find it from an x
						// position.
						this.m_FrontDekos[i * ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerDensitiy + j] = l_Decoration.GetComponent<SpriteRenderer>();
						if (GameConfiguration.Instance.IsPregeneratePlattforms)
						{
							ReturnToPool l_ReturnToPool = l_Decoration.GetComponent<ReturnToPool>();
							ObjectPool.Instance.UnTrackObject(l_ReturnToPool);
							UnityEngine.Object.Destroy(l_ReturnToPool);
						}
						else
						{
							yield return 0;
						}
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Returns false without touching the counters for the first and last slot of each unit,
		/// and for the outer two slots at the platform's ends. Otherwise, it draws a new hole run
		/// of 0..HolesSize whenever g_DecoIndex is a multiple of g_DecoHoleIndex, or when no
		/// spacing is set yet. Each hole shortens the run, and when a run ends, the next spacing is
		/// drawn from LowerHolesRange up to, but not including, UpperHolesRange.
		/// </summary>
		private bool IsHole(int in_UnitIndex, int in_SlotIndex, int in_Density)
		{
			bool isHole = false;
			if (in_SlotIndex == 0 || in_SlotIndex == in_Density - 1 || (in_UnitIndex == 0 && in_SlotIndex < 2) || (in_UnitIndex == this.m_Units - 1 && in_SlotIndex >= in_Density - 2))
			{
				return isHole;
			}
			if (Plattform.g_DecoHoleIndex < 0 || Plattform.g_DecoIndex % Plattform.g_DecoHoleIndex == 0)
			{
				Plattform.g_DecoHoleCount = UnityEngine.Random.Range(0, ThemesManager.Instance.CurrentTheme.PlattformDecoration.HolesSize + 1);
			}
			if (Plattform.g_DecoHoleCount > 0)
			{
				Plattform.g_DecoHoleCount--;
				isHole = true;
				if (Plattform.g_DecoHoleCount <= 0)
				{
					Plattform.g_DecoHoleIndex = UnityEngine.Random.Range(ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerHolesRange, ThemesManager.Instance.CurrentTheme.PlattformDecoration.UpperHolesRange);
				}
			}
			Plattform.g_DecoIndex++;
			return isHole;
		}

		/// <summary>
		/// The decoration is raised 1 unit, like the scaler, given a random uniform scale, and has
		/// each colour channel randomly reduced by up to ColorRandomizer.
		/// </summary>
		private GameObject SpawnDecoration(float in_HorizontalOffset, float in_VerticalOffset)
		{
			Vector3 position = base.transform.position + new Vector3(in_HorizontalOffset, 1f + in_VerticalOffset, 0f);
			Vector3 scale = Vector3.one * UnityEngine.Random.Range(ThemesManager.Instance.CurrentTheme.PlattformDecoration.LowerScale, ThemesManager.Instance.CurrentTheme.PlattformDecoration.UpperScale);
			GameObject decoration;
			if (GameConfiguration.Instance.IsPregeneratePlattforms)
			{
				decoration = UnityEngine.Object.Instantiate<GameObject>(this.GetDecorationPrefab(), position, Quaternion.identity);
				decoration.transform.localScale = scale;
			}
			else
			{
				decoration = ObjectPool.Instance.Spawn(this.GetDecorationPrefab(), position, Quaternion.identity, scale);
			}
			decoration.GetComponent<SpriteRenderer>().color = new Color(1f - UnityEngine.Random.Range(0f, ThemesManager.Instance.CurrentTheme.PlattformDecoration.ColorRandomizer), 1f - UnityEngine.Random.Range(0f, ThemesManager.Instance.CurrentTheme.PlattformDecoration.ColorRandomizer), 1f - UnityEngine.Random.Range(0f, ThemesManager.Instance.CurrentTheme.PlattformDecoration.ColorRandomizer));
			decoration.transform.parent = base.transform;
			return decoration;
		}

		/// <summary>
		/// Picks a random prefab. In pooled mode it steps forward, wrapping around, to the first
		/// prefab whose pool entry is non-empty. If every entry is empty, it returns the last
		/// prefab it tried.
		/// </summary>
		private GameObject GetDecorationPrefab()
		{
			int prefabIndex = UnityEngine.Random.Range(0, ThemesManager.Instance.GetPrefabs(this.m_DecorationType).Length);
			GameObject prefab = ThemesManager.Instance.GetPrefabs(this.m_DecorationType)[prefabIndex].Prefab;
			if (!GameConfiguration.Instance.IsPregeneratePlattforms)
			{
				for (int i = 0; i < ThemesManager.Instance.GetPrefabs(this.m_DecorationType).Length; i++)
				{
					prefab = ThemesManager.Instance.GetPrefabs(this.m_DecorationType)[prefabIndex % ThemesManager.Instance.GetPrefabs(this.m_DecorationType).Length].Prefab;
					if (ObjectPool.Instance.Pool[prefab.name].Count != 0)
					{
						break;
					}
					prefabIndex++;
				}
			}
			return prefab;
		}

		private void FlipHorizontal(Transform in_Transform, float in_Width)
		{
			in_Transform.localScale = new Vector3(-1f * in_Transform.localScale.x, in_Transform.localScale.y, in_Transform.localScale.z);
			in_Transform.position += new Vector3(in_Width, 0f, 0f);
			in_Transform.GetComponent<ReturnToPool>().AddExtraOffset(in_Width);
		}

		public void DisplaceFrontDeco(float in_PosX)
		{
			// Converts in_PosX into a slot index: the x relative to the platform, plus 1, as a
			// fraction of the platform width, times the array length, plus 1. For example, with 3
			// units of width 2 (12 slots), x = 2.5 past the origin gives 3.5 / 6 × 12 + 1 = 8, so
			// entries 6 and 7 move to the background layer.
			int l_FrontDekoIndex = (int)((in_PosX + 1f - base.transform.position.x) / (this.m_Units * Constants.UNIT2WIDTH) * this.m_FrontDekos.Length) + 1;
			for (int i = l_FrontDekoIndex - 2; i < l_FrontDekoIndex; i++)
			{
				// Skips indices outside the array and slots left empty by holes.
				if (i >= 0 && i < this.m_FrontDekos.Length && this.m_FrontDekos[i] != null)
				{
					this.m_FrontDekos[i].sortingLayerName = Constants.BACKGROUND_DECO_LAYER;
				}
			}
		}

		[SerializeField]
		private TypeIndex m_LeftEndPieceType;

		[SerializeField]
		private TypeIndex m_RightEndPieceType;

		[SerializeField]
		private TypeIndex m_MiddlePieceType;

		[SerializeField]
		private TypeIndex m_DecorationType;

		[SerializeField]
		private int m_Units = 3;

		private Transform m_Scaler;

		private SpriteRenderer[] m_FrontDekos;

		/// <summary>
		/// All of these static counters are shared by every platform, so placement continues the
		/// previous platform's sequence.
		/// </summary>
		private static int g_EndPieceIndex;

		private static int g_MiddlePieceIndex;

		private static int g_DecoIndex;

		/// <summary>
		/// -1 means no spacing has been drawn yet, so the first eligible slot always draws a hole
		/// run.
		/// </summary>
		private static int g_DecoHoleIndex = -1;

		private static int g_DecoHoleCount;
	}
}
