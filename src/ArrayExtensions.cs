/*
 * Extension helpers for random picks from arrays and lists, reading a list's last item, a search
 * that skips nulls and listing a transform's direct children.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ArrayExtensions
{
	public static T RandomItem<T>( this T[] array )
	{
		return array[ Random.Range( 0, array.Length ) ];
	}

	public static T LastItem<T>( this List<T> list )
	{
		// An empty list throws here.
		return list[ list.Count - 1 ];
	}

	public static T RandomItem<T>( this List<T> list )
	{
		return list[ Random.Range( 0, list.Count ) ];
	}

	/// <summary>
	/// Items are distinct only when count is below array.Length, by rerolling until the pick is
	/// absent from ret[0..i); at a count of array.Length or more, items may repeat.
	/// </summary>
	public static T[] RandomArray<T>( this T[] array, int count )
	{
		T[] ret = new T[count];
		for ( int i = 0; i < count; i++ )
		{
			if ( count < array.Length )
			{
				T item = array.RandomItem();
				while ( System.Array.IndexOf( ret, item, 0, i ) >= 0 )
				{
					item = array.RandomItem();
				}
				ret[i] = item;
			}
			else
			{
				ret[i] = array.RandomItem();
			}

		}
		return ret;
	}

	public static T[] RandomArray<T>( this T[] array, int count, bool canRepeat )
	{
		T[] ret = new T[count];
		for ( int i = 0; i < count; i++ )
		{
			if ( count < array.Length )
			{
				T item = array.RandomItem();
				// Passing true for canRepeat skips the reroll.
				if ( !canRepeat )
				{
					while ( System.Array.IndexOf( ret, item, 0, i ) >= 0 )
					{
						item = array.RandomItem();
					}
				}
				ret[i] = item;
			}
			else
			{
				ret[i] = array.RandomItem();
			}

		}
		return ret;
	}

	public static bool Contains<T>( this T[] array, T obj )
	{
		for ( int i = 0; i < array.Length; i++ )
		{
			// Null entries are skipped, so a search for null returns false.
			if ( array[i] != null && array[i].Equals( obj ) )
			{
				return true;
			}
		}
		return false;
	}

	public static Transform[] Childs( this Transform transform )
	{
		Transform[] childs = new Transform[transform.childCount];
		for ( int i = 0; i < transform.childCount; i++ )
		{
			childs[i] = transform.GetChild( i );
		}
		return childs;
	}
}
