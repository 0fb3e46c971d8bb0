/*
 * Plain class with an empty constructor and no members.
 */
using UnityEngine;

public class SaveData
{
	public SaveData()
	{
		//	nothing
	}
}
