 
 
/*
 * Holds containers for MEP data. MEPData owns empty lists of ducts, pipes, cable trays, point-sort
 * records and mass instances, plus a map from equipment instances to binding data.
 * StructFiBindingData is a read-only pair of an equipment type and a link instance.
 */
using SeltaZo.DataEnum;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace BraleTec.Public
{
	public class MEPData
	{
		public System.Collections.Generic.List<Duct> m_lstDuct;
		public System.Collections.Generic.List<Pipe> m_lstPipe;
		/// <summary>
		/// Each family instance key maps to one equipment type and one link instance, so adding the
		/// same instance twice with Add throws.
		/// </summary>
		public System.Collections.Generic.Dictionary<FamilyInstance, StructFiBindingData> m_dictionaryEquip;
		public System.Collections.Generic.List<CableTray> m_lstCableTray;
		public System.Collections.Generic.List<PointSort> m_lstInfos;
		public System.Collections.Generic.List<FamilyInstance> m_lstMass;

		/// <summary>
		/// All collections start empty and never null, so callers can add or iterate without null
		/// checks.
		/// </summary>
		public MEPData()
		{
			m_lstCableTray = new System.Collections.Generic.List<CableTray>();
			m_lstDuct = new System.Collections.Generic.List<Duct>();
			m_dictionaryEquip = new System.Collections.Generic.Dictionary<FamilyInstance, StructFiBindingData>();
			m_lstPipe = new System.Collections.Generic.List<Pipe>();
			m_lstInfos = new System.Collections.Generic.List<PointSort>();
			m_lstMass = new System.Collections.Generic.List<FamilyInstance>();
		}
	}
	/// <summary>
	/// Both values are fixed in the constructor and exposed only through getters. The link instance
	/// is stored as given, including null.
	/// </summary>
	public class StructFiBindingData
	{
		private SeltaZo.DataEnum.EEquipType mEquipType;
		private Autodesk.Revit.DB.RevitLinkInstance mRevitLinkIns;

		public StructFiBindingData(EEquipType equipType, RevitLinkInstance linkIns)
		{
			mEquipType = equipType;
			mRevitLinkIns = linkIns;
		}
		public EEquipType EquipType
		{
			get { return mEquipType; }
		}
		public RevitLinkInstance RevitLinkIns
		{
			get { return mRevitLinkIns; }
		}
	}
}
