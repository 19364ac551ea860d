/*
 * Reads and writes groups of user settings kept in an XML settings document: a water tank group as
 * a string dictionary, and typed groups for protect radius, coil track connection, duct speed and
 * floor pipe connection. Each getter queries the loaded doc field through XMLOperating.GetNodeText
 * with a section argument and a node argument. Each writer pushes values one node at a time
 * through XMLOperating.EditNodeText on curfilePath. A typed getter and its writer pass the same
 * section and node arguments for each field, so a written value is read back from the same node.
 * Each typed getter falls back to fixed defaults for its whole group when any read or conversion
 * throws.
 */
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelviVio.DataModel
{
	public partial class HVACUserSetting
	{
		/// <summary>
		/// Builds a three-entry dictionary whose keys double as node names under section 8174. The
		/// caller can edit the values and hand the same dictionary to WriteWaterTankSetting to
		/// update those nodes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Dictionary<string, string> GetWaterTankSetting()
		{
			// There is no try/catch here, unlike the typed getters, so any exception from
			// GetNodeText reaches the caller and no default dictionary is produced.
			return new Dictionary<string, string>
			{
                { Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(6022), XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8174), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(6022)) },
                { Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(7478), XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8174), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(7478)) },
                { Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(6006), XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8174), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(6006)) }
			};
		}

		/// <summary>
		/// Writes every entry of the given dictionary under section 8174 in enumeration order, one
		/// EditNodeText call per entry. An empty dictionary writes nothing, and keys beyond the
		/// three read by GetWaterTankSetting are passed on as they are.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteWaterTankSetting(Dictionary<string, string> dicLaySetting)
		{
			// A null dicLaySetting throws NullReferenceException here, before any node is touched.
			using (Dictionary<string, string>.Enumerator enumerator = dicLaySetting.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> current = enumerator.Current;
					// The key is used directly as the node name, so each entry targets the node
					// its key names.
					XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8174), current.Key, current.Value);
				}
			}
		}

		/// <summary>
		/// Parses eleven nodes of section 8204 into a new HYFireData. The getter never returns
		/// partially read data: either every field comes from the document or every field gets the
		/// catch defaults.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HYFireData GetProtectRadiusSet()
		{
			HYFireData HYFireData = new HYFireData();
			try
			{
				// int.Parse and double.Parse throw on null, empty or non-numeric text and use the
				// current culture. That matches the culture-dependent ToString in
				// WriteProtectRadiusSet only when both run under the same culture.
				HYFireData.ILength = int.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(5730)));
				HYFireData.IMaterial = int.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8234)));
				HYFireData.IType = int.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8254)));
				HYFireData.IDiameter = int.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(7802)));
				HYFireData.DMinFlow = double.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8266)));
				HYFireData.DMinLength = double.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8284)));
				HYFireData.IKnow = int.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8306)));
				HYFireData.DFlow = double.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8320)));
				HYFireData.DPressure = double.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8332)));
				HYFireData.DRadius = double.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(7942)));
				HYFireData.IImport = int.Parse(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8352)));
			}
			catch (System.Exception)
			{
				// The catch overwrites every field, including any already parsed. For example, if
				// ILength parses "30" but the IMaterial text is "abc", the FormatException resets
				// ILength to 20 and everything else to its default.
				HYFireData.ILength = 20;
				HYFireData.IMaterial = 0;
				HYFireData.IType = 0;
				HYFireData.IDiameter = 0;
				HYFireData.DMinFlow = 5.0;
				HYFireData.DMinLength = 0.0;
				HYFireData.IKnow = 0;
				HYFireData.DFlow = 19.0;
				HYFireData.DPressure = 19.0;
				HYFireData.DRadius = 19.0;
				HYFireData.IImport = 0;
			}
			return HYFireData;
		}

		/// <summary>
		/// Writes the eleven HYFireData fields back to the same nodes GetProtectRadiusSet reads, in
		/// the same order, each as a separate EditNodeText call. A null fireData throws on the
		/// first field, and nothing has been written by then.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteProtectRadiusSet(HYFireData fireData)
		{
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(5730), fireData.ILength.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8234), fireData.IMaterial.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8254), fireData.IType.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(7802), fireData.IDiameter.ToString());
			// Double fields go through ToString() with the current culture. Under a culture with a
			// comma decimal separator, for example, 5.5 is stored as "5,5", and a later
			// double.Parse under a dot-separator culture would throw and trigger the defaults.
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8266), fireData.DMinFlow.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8284), fireData.DMinLength.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8306), fireData.IKnow.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8320), fireData.DFlow.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8332), fireData.DPressure.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(7942), fireData.DRadius.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8204), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8352), fireData.IImport.ToString());
		}

		/// <summary>
		/// Reads three parallel groups (supply, return, sanitary) of five nodes each from section
		/// 8368. The order is system name, pipe name, diameter, offset and distance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CoilTrackConn GetCoilTrackConn()
		{
			CoilTrackConn CoilTrackConn = new CoilTrackConn();
			try
			{
				// Name fields take the node text as it is, so only the numeric conversions below
				// can send this method into the fallback.
				CoilTrackConn.SupplySysName = XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8398));
				CoilTrackConn.SupplyPipeName = XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8428));
				CoilTrackConn.SupplyDiameter = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8460)));
				CoilTrackConn.SupplyOffset = Convert.ToDouble(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8492)));
				CoilTrackConn.SupplyDistance = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8520)));
				CoilTrackConn.ReturnSysName = XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8552));
				CoilTrackConn.ReturnPipeName = XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8582));
				CoilTrackConn.ReturnDiameter = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8614)));
				CoilTrackConn.ReturnOffset = Convert.ToDouble(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8646)));
				CoilTrackConn.ReturnDistance = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8674)));
				CoilTrackConn.SanitarySysName = XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8706));
				CoilTrackConn.SanitaryPipeName = XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8740));
				CoilTrackConn.SanitaryDiameter = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8776)));
				CoilTrackConn.SanitaryOffset = Convert.ToDouble(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8812)));
				CoilTrackConn.SanitaryDistance = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8844)));
			}
			catch (System.Exception)
			{
				// As in GetProtectRadiusSet, any failure replaces all fifteen fields. The three
				// groups share pipe name 8892, diameter 50 and distance 100, and differ in system
				// name and offset.
				CoilTrackConn.SupplySysName = Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8880);
				CoilTrackConn.SupplyPipeName = Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8892);
				CoilTrackConn.SupplyDiameter = 50;
				// Supply, return and sanitary offsets step down by 0.1: 2.75, 2.65 and 2.55.
				CoilTrackConn.SupplyOffset = 2.75;
				CoilTrackConn.SupplyDistance = 100;
				CoilTrackConn.ReturnSysName = Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8900);
				CoilTrackConn.ReturnPipeName = Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8892);
				CoilTrackConn.ReturnDiameter = 50;
				CoilTrackConn.ReturnOffset = 2.65;
				CoilTrackConn.ReturnDistance = 100;
				CoilTrackConn.SanitarySysName = Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8912);
				CoilTrackConn.SanitaryPipeName = Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8892);
				CoilTrackConn.SanitaryDiameter = 50;
				CoilTrackConn.SanitaryOffset = 2.55;
				CoilTrackConn.SanitaryDistance = 100;
			}
			return CoilTrackConn;
		}

		/// <summary>
		/// Writes all fifteen CoilTrackConn fields to the nodes GetCoilTrackConn reads, string
		/// fields unchanged and numbers via ToString(). Each field is a separate EditNodeText call,
		/// so a failure partway leaves the earlier fields already written.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteCoilTrackConn(CoilTrackConn ctc)
		{
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8398), ctc.SupplySysName);
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8428), ctc.SupplyPipeName);
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8460), ctc.SupplyDiameter.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8492), ctc.SupplyOffset.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8520), ctc.SupplyDistance.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8552), ctc.ReturnSysName);
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8582), ctc.ReturnPipeName);
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8614), ctc.ReturnDiameter.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8646), ctc.ReturnOffset.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8674), ctc.ReturnDistance.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8706), ctc.SanitarySysName);
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8740), ctc.SanitaryPipeName);
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8776), ctc.SanitaryDiameter.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8812), ctc.SanitaryOffset.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8368), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8844), ctc.SanitaryDistance.ToString());
		}

		/// <summary>
		/// Reads flow, section type, width and height from section 8924. Flow is converted as a
		/// double and the other three as integers, so text such as "400.5" for width throws and
		/// triggers the defaults.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CalcDuctSpeed GetCalcDuctSpeed()
		{
			CalcDuctSpeed CalcDuctSpeed = new CalcDuctSpeed();
			try
			{
				CalcDuctSpeed.DuctFlow = Convert.ToDouble(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8924), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8954)));
				CalcDuctSpeed.SecType = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8924), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8974)));
				CalcDuctSpeed.DuctWidth = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8924), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8992)));
				CalcDuctSpeed.DuctHeight = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8924), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(9014)));
			}
			catch (System.Exception)
			{
				// The fallback describes a 400 by 160 duct with flow 500 and SecType 0, and
				// applies to all four fields together.
				CalcDuctSpeed.DuctFlow = 500.0;
				CalcDuctSpeed.SecType = 0;
				CalcDuctSpeed.DuctWidth = 400;
				CalcDuctSpeed.DuctHeight = 160;
			}
			return CalcDuctSpeed;
		}

		/// <summary>
		/// Writes the four CalcDuctSpeed fields to the same section-8924 nodes GetCalcDuctSpeed
		/// reads. DuctFlow passes through the culture-dependent double ToString().
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteCalcDuctSpeed(CalcDuctSpeed cds)
		{
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8924), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8954), cds.DuctFlow.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8924), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8974), cds.SecType.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8924), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8992), cds.DuctWidth.ToString());
			XMLOperating.EditNodeText(curfilePath, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(8924), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(9014), cds.DuctHeight.ToString());
		}

		/// <summary>
		/// Reads three integer distances from section 9038. The conversion behaviour is the same as
		/// in GetCoilTrackConn: a null text becomes 0, and non-integer text throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FloorPipeConnParam GetFloorPipeConn()
		{
			FloorPipeConnParam FloorPipeConnParam = new FloorPipeConnParam();
			try
			{
				FloorPipeConnParam.ScDistance = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(9038), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(9068)));
				FloorPipeConnParam.FpDistance = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(9038), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(9092)));
				FloorPipeConnParam.BtDistance = Convert.ToInt32(XMLOperating.GetNodeText(doc, Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(9038), Du4uuRQ5Rwh7TDQPbB.l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(9116)));
			}
			catch (System.Exception)
			{
				// A failure on any of the three nodes resets all of them, to 150, 200 and 200.
				FloorPipeConnParam.ScDistance = 150;
				FloorPipeConnParam.FpDistance = 200;
				FloorPipeConnParam.BtDistance = 200;
			}
			return FloorPipeConnParam;
		}
	}
}
