/*
 * Stores a full description of an opening on a Revit element in extensible storage under a fixed
 * schema GUID: texts, a profile code, sizes, a Z range, host width, axis and host texts, direction
 * and position vectors, linked unique ids and a list of line ids. Every writer follows one path:
 * look up the schema, build it with CreateSchema on first use, fill a new Entity through
 * SetEntityWriteOpeningXData from the instance fields, optionally set a few id fields, then attach
 * it with SetElementEntityWriteOpeningXData. ReadOpeningXData loads the stored values back into
 * the public fields, and IsContainOpeningObj builds on it to classify an element by its speciality
 * text. Because each write attaches a new entity, what the instance holds at that moment replaces
 * what the element stored before.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaZo.OpeningEX
{
    /// <summary>
    /// The public fields are the state shared by all methods: writers read from them and
    /// ReadOpeningXData overwrites them.
    /// </summary>
    public class OpeningXData
    {
        public string m_strSpeciality;
        public string m_strCreateOpeningDate;
        public string m_strDesignUser;
        public string m_str2DUniqueId;
        /// <summary>
        /// Stored as Int32; 0 selects the width-only size text in SetEntityWriteOpeningXData, and
        /// any other value selects the width x height form.
        /// </summary>
        public int m_eOpeningProfile;
        public double m_dHeight;
        public double m_dWidth;
        public double m_dPenetrationThickness;
        public double m_dMaxZ;
        public double m_dMinZ;
        public double m_dHostWidth;
        public string m_strAxisX;
        public string m_strAxisY;
        public string m_strHostObject;
        /// <summary>
        /// Rebuilt from width, height and thickness on every write, so a value a caller assigns
        /// before writing is replaced.
        /// </summary>
        public string m_strOpeningSize;
        public XYZ m_directionProfile;
        public XYZ m_position;
        public string m_strDimUniqueId;
        public string m_strHostUniqueId;
        public Double m_dAngle;
        /// <summary>
        /// SetEntityWriteOpeningXData does not store this list; only SetDimUniqueId writes it from
        /// this field, while SetLineUniqueId takes its list from the argument instead.
        /// </summary>
        public List<string> m_lstLineGuid;
        public string m_strOpeningName;

        /// <summary>
        /// Identifies the schema in every lookup and in CreateSchema; adding or renaming fields in
        /// CreateSchema needs a new GUID because a built schema cannot change.
        /// </summary>
        static string schemaGuidStr = "3181DFF4-6A3C-4E0D-81C9-9E52E270F396";

        public static bool IsIncludeSchema(Element elem3D)
        {
            if (elem3D == null)
            {
                return false;
            }
            Schema schema = Schema.Lookup(new Guid(schemaGuidStr));

            if (schema == null)
            {
                return false;
            }
            Entity entity = elem3D.GetEntity(schema);
            // GetEntity returns an entity object even when nothing is stored, so IsValid decides
            // whether opening data is present.
            if (!entity.IsValid())
            {
                return false;
            }
            if (entity.Schema == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the full payload plus the 2D id and dimension id taken from the fields, and the
        /// line list taken from the argument; m_lstLineGuid on the instance is left unchanged.
        /// </summary>
        public void SetLineUniqueId(List<string> lstLineGuid, Element elem)
        {
            if (elem == null)
            {
                return;
            }
            Guid schemaGuid = new Guid(schemaGuidStr);
            Schema schema = Schema.Lookup(schemaGuid);

            if (schema == null)
            {
                CreateSchema(schemaGuid, out schema);
            }

            if (schema == null)
            {
                return;
            }
            Entity entity = new Entity(schema);

            // Fills all common fields first, which also recomputes m_strOpeningSize; the three id
            // fields set afterwards are not covered by that helper.
            SetEntityWriteOpeningXData(ref entity, schema);

            Field f_d2Guid = schema.GetField("m_str2DUniqueId");
            entity.Set<String>(f_d2Guid, m_str2DUniqueId);

            Field f_dimGuid = schema.GetField("m_strDimUniqueId");
            entity.Set<String>(f_dimGuid, m_strDimUniqueId);

            Field f_LineGuid = schema.GetField("m_lstLineGuid");
            entity.Set<IList<string>>(f_LineGuid, lstLineGuid);

            SetElementEntityWriteOpeningXData(ref elem, entity);
        }

        /// <summary>
        /// Same sequence as SetLineUniqueId, but the dimension id comes from the argument and the
        /// line list from m_lstLineGuid; m_strDimUniqueId on the instance is not updated.
        /// </summary>
        public void SetDimUniqueId(string uniqueId, Element elem3D)
        {
            if (elem3D == null)
            {
                return;
            }
            Guid schemaGuid = new Guid(schemaGuidStr);
            Schema schema = Schema.Lookup(schemaGuid);

            if (schema == null)
            {
                CreateSchema(schemaGuid, out schema);
            }

            if (schema == null)
            {
                return;
            }
            Entity entity = new Entity(schema);

            SetEntityWriteOpeningXData(ref entity, schema);

            Field f_d2Guid = schema.GetField("m_str2DUniqueId");
            entity.Set<String>(f_d2Guid, m_str2DUniqueId);

            Field f_dimGuid = schema.GetField("m_strDimUniqueId");
            entity.Set<String>(f_dimGuid, uniqueId);

            Field f_LineGuid = schema.GetField("m_lstLineGuid");
            entity.Set<IList<string>>(f_LineGuid, m_lstLineGuid);

            SetElementEntityWriteOpeningXData(ref elem3D, entity);
        }

        /// <summary>
        /// Writes the common fields and the 2D id from the argument only; the dimension id and line
        /// list are not set, so the entity attached here does not carry over values the element
        /// previously stored in them.
        /// </summary>
        public void Set2DUniqueId(string uniqueId, Element elem3D)
        {
            if (elem3D == null)
            {
                return;
            }
            Guid schemaGuid = new Guid(schemaGuidStr);
            Schema schema = Schema.Lookup(schemaGuid);

            if (schema == null)
            {
                CreateSchema(schemaGuid, out schema);
            }

            if (schema == null)
            {
                return;
            }
            Entity entity = new Entity(schema);

            SetEntityWriteOpeningXData(ref entity, schema);

            Field f_d2Guid = schema.GetField("m_str2DUniqueId");
            entity.Set<String>(f_d2Guid, uniqueId);

            SetElementEntityWriteOpeningXData(ref elem3D, entity);
        }

        /// <summary>
        /// Stores only what SetEntityWriteOpeningXData fills, leaving the 2D id, dimension id and
        /// line list out of the new entity; use the other setters when those must be kept.
        /// </summary>
        public void WriteOpeningXData(Element elem3D)
        {
            Guid schemaGuid = new Guid(schemaGuidStr);
            Schema schema = Schema.Lookup(schemaGuid);

            if (schema == null)
            {
                CreateSchema(schemaGuid, out schema);
            }

            if (schema == null)
            {
                return;
            }
            Entity entity = new Entity(schema);

            SetEntityWriteOpeningXData(ref entity, schema);
            // SetEntity changes the element, so Revit requires an open transaction around this
            // call.
            SetElementEntityWriteOpeningXData(ref elem3D, entity);
        }

        private void CreateSchema(Guid schemaGuid, out Schema schema)
        {
            SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);

            // Every name and type declared here must match the GetField and Set/Get calls in this
            // class, since fields are resolved by name and read with the declared type.
            schemaBuilder.SetSchemaName("OpeningXData");
            schemaBuilder.AddSimpleField("m_strDesignUser", typeof(String));
            schemaBuilder.AddSimpleField("m_strCreateOpeningDate", typeof(String));
            schemaBuilder.AddSimpleField("m_strSpeciality", typeof(String));

            schemaBuilder.AddSimpleField("m_str2DUniqueId", typeof(String));
            schemaBuilder.AddSimpleField("m_strDimUniqueId", typeof(String));
            schemaBuilder.AddSimpleField("m_strHostUniqueId", typeof(String));
            schemaBuilder.AddSimpleField("m_eOpeningProfile", typeof(Int32));
            schemaBuilder.AddSimpleField("m_strOpeningName", typeof(String));
            // Double and XYZ fields declare a length unit type, which Revit requires before values
            // can be set or read on them with a display unit.
            schemaBuilder.AddSimpleField("m_dHeight", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("m_dWidth", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("m_dPenetrationThickness", typeof(double)).SetUnitType(UnitType.UT_Length);

            schemaBuilder.AddSimpleField("m_dAngle", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("m_dMaxZ", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("m_dMinZ", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("m_dHostWidth", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("m_strAxisX", typeof(String));
            schemaBuilder.AddSimpleField("m_strAxisY", typeof(String));
            schemaBuilder.AddSimpleField("m_strHostObject", typeof(String));
            schemaBuilder.AddSimpleField("m_strOpeningSize", typeof(String));
            schemaBuilder.AddSimpleField("m_directionProfile", typeof(XYZ)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("m_position", typeof(XYZ)).SetUnitType(UnitType.UT_Length);
            // Declared as an array field, so it is set and read as IList<string> rather than as a
            // single string.
            schemaBuilder.AddArrayField("m_lstLineGuid", typeof(String));
            schema = schemaBuilder.Finish();
        }

        /// <summary>
        /// Writes every scalar field except the 2D id, dimension id and line list, and as a side
        /// effect rewrites m_strOpeningSize on the instance before storing it.
        /// </summary>
        private void SetEntityWriteOpeningXData(ref Entity entity, Schema schema)
        {
            Field f_m_strDesignUser = schema.GetField("m_strDesignUser");
            entity.Set<String>(f_m_strDesignUser, m_strDesignUser);

            Field f_m_strEditOpeningDate = schema.GetField("m_strCreateOpeningDate");
            entity.Set<String>(f_m_strEditOpeningDate, m_strCreateOpeningDate);

            Field f_m_strSpeciality = schema.GetField("m_strSpeciality");
            entity.Set<String>(f_m_strSpeciality, m_strSpeciality);

            Field f_m_eOpeningProfile = schema.GetField("m_eOpeningProfile");
            entity.Set<int>(f_m_eOpeningProfile, (int)m_eOpeningProfile);

            Field f_m_dWidth = schema.GetField("m_dWidth");
            // Each double and XYZ is written and later read with DUT_DECIMAL_INCHES, so Revit
            // converts from that unit into internal units on write and back on read; using the
            // same unit on both sides lets values round-trip unchanged.
            entity.Set<double>(f_m_dWidth, m_dWidth, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field f_m_dHeight = schema.GetField("m_dHeight");
            entity.Set<double>(f_m_dHeight, m_dHeight, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field f_m_dPenetrationThickness = schema.GetField("m_dPenetrationThickness");
            entity.Set<double>(f_m_dPenetrationThickness, m_dPenetrationThickness, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field f_m_dAngle = schema.GetField("m_dAngle");
            entity.Set<double>(f_m_dAngle, m_dAngle, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field fieldType_dmax2 = schema.GetField("m_dMaxZ");
            entity.Set<double>(fieldType_dmax2, m_dMaxZ, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field fieldType_dmin2 = schema.GetField("m_dMinZ");
            entity.Set<double>(fieldType_dmin2, m_dMinZ, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field fieldType_hostwidth2 = schema.GetField("m_dHostWidth");
            entity.Set<double>(fieldType_hostwidth2, m_dHostWidth, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field fieldType_axisX2 = schema.GetField("m_strAxisX");
            entity.Set<String>(fieldType_axisX2, m_strAxisX);

            Field fieldType_axisY2 = schema.GetField("m_strAxisY");
            entity.Set<String>(fieldType_axisY2, m_strAxisY);

            Field fieldType_hostObject2 = schema.GetField("m_strHostObject");
            entity.Set<String>(fieldType_hostObject2, m_strHostObject);

            Field f_m_strOpeningName = schema.GetField("m_strOpeningName");
            entity.Set<string>(f_m_strOpeningName, m_strOpeningName);

            // Each part is formatted with "0", which rounds to a whole number: for example, if
            // feetToMM returns 600.4 for the width, a profile of 0 gives "600".
            if (m_eOpeningProfile == 0)
            {
                m_strOpeningSize = Assist.AssistFunc.feetToMM(m_dWidth).ToString("0");
            }
            else
            {
                // For a nonzero profile, if feetToMM returns 600.4 and 299.6, the text becomes
                // "600x300"; a thickness converting to 150 would then extend it to "600x300x150".
                m_strOpeningSize = Assist.AssistFunc.feetToMM(m_dWidth).ToString("0") + "x" + Assist.AssistFunc.feetToMM(m_dHeight).ToString("0");
                // The thickness part is appended only when LessThan(0, thickness) holds, so a zero
                // thickness leaves the two-part form.
                if (NorvaDor.Geometry.LessThan(0, m_dPenetrationThickness))
                {
                    m_strOpeningSize += "x" + Assist.AssistFunc.feetToMM(m_dPenetrationThickness).ToString("0");
                }
            }

            Field fieldType_OpeningSize = schema.GetField("m_strOpeningSize");
            entity.Set<String>(fieldType_OpeningSize, m_strOpeningSize);

            Field fieldType_directionProfile2 = schema.GetField("m_directionProfile");
            entity.Set(fieldType_directionProfile2, m_directionProfile, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field fieldType_position2 = schema.GetField("m_position");
            entity.Set(fieldType_position2, m_position, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field f_hostGuid = schema.GetField("m_strHostUniqueId");
            entity.Set<String>(f_hostGuid, m_strHostUniqueId);
        }

        private void SetElementEntityWriteOpeningXData(ref Element ele3d, Entity entity)
        {
            ele3d.SetEntity(entity);
        }


        /// <summary>
        /// Restores every field from the element and returns true only if all reads succeed; an
        /// exception anywhere ends in the catch and returns false, with earlier fields already
        /// overwritten.
        /// </summary>
        public bool ReadOpeningXData(Element element)
        {
            try
            {
                Schema schema2 = Schema.Lookup(new Guid(schemaGuidStr));
                if (schema2 == null)
                {
                    return false;
                }
                // Doubles and vectors are read back with the same DUT_DECIMAL_INCHES unit used
                // when writing, which keeps the values consistent with what was stored.
                Entity entity2 = element.GetEntity(schema2);
                if (entity2 == null)
                {
                    return false;
                }
                if (entity2.Schema == null)
                {
                    return false;
                }
                Field fieldType2 = schema2.GetField("m_strDesignUser");
                m_strDesignUser = entity2.Get<String>(fieldType2);

                fieldType2 = schema2.GetField("m_strCreateOpeningDate");
                m_strCreateOpeningDate = entity2.Get<String>(fieldType2);

                fieldType2 = schema2.GetField("m_strSpeciality");
                m_strSpeciality = entity2.Get<String>(fieldType2);

                fieldType2 = schema2.GetField("m_str2DUniqueId");
                m_str2DUniqueId = entity2.Get<String>(fieldType2);

                fieldType2 = schema2.GetField("m_eOpeningProfile");
                m_eOpeningProfile = entity2.Get<int>(fieldType2);

                fieldType2 = schema2.GetField("m_dWidth");
                m_dWidth = entity2.Get<double>(fieldType2, DisplayUnitType.DUT_DECIMAL_INCHES);

                fieldType2 = schema2.GetField("m_dHeight");
                m_dHeight = entity2.Get<double>(fieldType2, DisplayUnitType.DUT_DECIMAL_INCHES);

                fieldType2 = schema2.GetField("m_dPenetrationThickness");
                m_dPenetrationThickness = entity2.Get<double>(fieldType2, DisplayUnitType.DUT_DECIMAL_INCHES);

                fieldType2 = schema2.GetField("m_dAngle");
                m_dAngle = entity2.Get<double>(fieldType2, DisplayUnitType.DUT_DECIMAL_INCHES);

                Field fieldType_dmax2 = schema2.GetField("m_dMaxZ");
                m_dMaxZ = entity2.Get<double>(fieldType_dmax2, DisplayUnitType.DUT_DECIMAL_INCHES);

                Field fieldType_dmin2 = schema2.GetField("m_dMinZ");
                m_dMinZ = entity2.Get<double>(fieldType_dmin2, DisplayUnitType.DUT_DECIMAL_INCHES);

                Field fieldType_hostwidth2 = schema2.GetField("m_dHostWidth");
                m_dHostWidth = entity2.Get<double>(fieldType_hostwidth2, DisplayUnitType.DUT_DECIMAL_INCHES);

                Field fieldType_axisX2 = schema2.GetField("m_strAxisX");
                m_strAxisX = entity2.Get<String>(fieldType_axisX2);

                Field fieldType_axisY2 = schema2.GetField("m_strAxisY");
                m_strAxisY = entity2.Get<String>(fieldType_axisY2);

                Field fieldType_hostObject2 = schema2.GetField("m_strHostObject");
                m_strHostObject = entity2.Get<String>(fieldType_hostObject2);

                fieldType2 = schema2.GetField("m_strOpeningSize");
                m_strOpeningSize = entity2.Get<String>(fieldType2);

                fieldType2 = schema2.GetField("m_directionProfile");
                m_directionProfile = entity2.Get<XYZ>(fieldType2, DisplayUnitType.DUT_DECIMAL_INCHES);

                Field fieldType_position2 = schema2.GetField("m_position");
                m_position = entity2.Get<XYZ>(fieldType_position2, DisplayUnitType.DUT_DECIMAL_INCHES);
                Field fieldType_dimUniqueId = schema2.GetField("m_strDimUniqueId");
                m_strDimUniqueId = entity2.Get<String>(fieldType_dimUniqueId);

                Field f_openingName = schema2.GetField("m_strOpeningName");
                m_strOpeningName = entity2.Get<String>(f_openingName);

                Field f_hostGuid = schema2.GetField("m_strHostUniqueId");
                m_strHostUniqueId = entity2.Get<String>(f_hostGuid);

                Field fieldType_lineGuid = schema2.GetField("m_lstLineGuid");
                // ToList copies the stored IList into a new List, so later edits to m_lstLineGuid
                // do not touch the element's entity.
                m_lstLineGuid = entity2.Get<IList<string>>(fieldType_lineGuid).ToList();

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns false and leaves isContain untouched when the element's opening data cannot be
        /// read; otherwise returns true and sets isContain to false only when m_strSpeciality
        /// equals the literal compared below, and to true for any other value, including null. The
        /// read also overwrites every field of this instance.
        /// </summary>
        public bool IsContainOpeningObj(Element elem, ref bool isContain)
        {
            if (!ReadOpeningXData(elem))
            {
                return false;
            }
            if (m_strSpeciality == "架构")
            {
                isContain = false;
            }
            else
            {
                isContain = true;
            }
            return true;
        }
    }
}
