/*
 * Defines the data shapes for level patterns. It has int constants with matching enums for
 * difficulty and action, plus serializable structs that nest a difficulty, its list of pattern
 * entries, each entry's path points and its placed elements.
 */
using UnityEngine;
using System.Collections.Generic;

public class clPatternBase
{
	//----------------------------------------------------------------------------
	//Constants

	public const	int	cPATTERN_DIFFICULTY_NULL	= -1;	//n/a for bonus stages
	public const	int	cPATTERN_DIFFICULTY_EASY	= 0;	//1: easy order
	public const	int	cPATTERN_DIFFICULTY_MEDIUM	= 1;	//2: medium order
	public const	int	cPATTERN_DIFFICULTY_HARD	= 2;	//3: hard order
	
	/// <summary>
	/// Each enum value equals its int constant, so casting works both ways. Hard, at 2, is the
	/// highest value, and clPatternDefs sizes its arrays from it.
	/// </summary>
	public enum enPatternDifficulty	
	{
		Null				= cPATTERN_DIFFICULTY_NULL,
		Easy				= cPATTERN_DIFFICULTY_EASY,
		Medium				= cPATTERN_DIFFICULTY_MEDIUM,
		Hard				= cPATTERN_DIFFICULTY_HARD
	};
	
	public const	int	cPATTERN_ACTION_NULL		= 0;
	public const	int	cPATTERN_ACTION_NORMAL		= 1;
	public const	int	cPATTERN_ACTION_BONUS		= 2;
	
	public enum enPatternAction 
	{
		Null				= cPATTERN_ACTION_NULL,
		Normal				= cPATTERN_ACTION_NORMAL,
		Bonus				= cPATTERN_ACTION_BONUS
	};


	//----------------------------------------------------------------------------
	//Struct

	[System.Serializable]
	public struct stVector3EX
	{
		public float pX;
		public float pY;
		public float pZ;
		
		public stVector3EX( float aX, float aY, float aZ )
		{
			pX = aX;
			pY = aY;
			pZ = aZ;
		}
	}
	
	[System.Serializable]
	public struct stSettingsEX
	{
		public float pDistActive;  //Distance to activate pattern
		public float pTargetPosY; //Offset for target
		
		public stSettingsEX( float aDistActive, float aTargetPosY )
		{
			pDistActive = aDistActive;
			pTargetPosY = aTargetPosY;
		}
	}
	
	[System.Serializable]
	public struct stElementEntry
	{
		public int pType; // Block type
		public int pID;	 //Attack ID
		public int pBehavior;
		public stVector3EX pPosition;
		public float pAngle;
		public stSettingsEX pSettings;
		public int pColors;
	}

	[System.Serializable]
	public struct stPatternEntry
	{
		public string pName;
		public stVector3EX[] pPath;
		/// <summary>
		/// A List is a reference type, so copies of this struct share one element list.
		/// </summary>
		public List<stElementEntry> pElement;
	}

	[System.Serializable]
	public struct stPattern 
	{
		public int pDifficulty;
		public List<stPatternEntry> pPattern;
	}
}
