/*
 * Declares the subject kinds and a contract that finds a subject by Guid, lists all subjects, and
 * reads or writes a version string.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace WeldeRex
{
    public enum SubjectType
	{
		Architecture,
		HVAC,
		Electric,
		Plumbing,
		System,
		Project,
		Company,
		MyCollect,
		// The subjects 045's table tools name.
		ST_MEPPS,
		ST_OLPS,
		SJ_MATERIAL,
		T_MaterialMarkGraphic,
		T_MaterialCount,
		DoorWindowDetailedStatement,
		RoomDetailedStatement,
		STRCTURE,
	}

	public interface ISubjectTable
	{
		DbSubject this[System.Guid id] { get; }

		List<DbSubject> AllSubject();
		/// <summary>
		/// Reports which SubjectType this table serves.
		/// </summary>
		SubjectType SubjectType { get; }

        string GetVersion();
        void SetVersion(string ver);
    }
}
