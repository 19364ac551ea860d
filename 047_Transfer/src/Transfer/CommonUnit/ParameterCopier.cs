/*
 * Copies writable parameter values from one Revit element onto another by matching parameter
 * names. The overloads for family instances and wires all funnel into the single Element-based
 * copy. A cross-floor flag skips the two built-in parameters held in LevelParam and
 * ScheduleLevelParam, so the target keeps its own values for them. Separate helpers read and write
 * the instance sill height. Writes go through Parameter.Set, so callers need an open Revit
 * transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Revit;
using System;

namespace Transfer.CommonUnit
{
    public class ParameterCopier
    {
        private const BuiltInParameter LevelParam = (BuiltInParameter)(-1001352);

        private const BuiltInParameter ScheduleLevelParam = (BuiltInParameter)(-1001360);

        public static void CopyParameters(Element element, ref Element newElement)
        {
            ParameterCopier.CopyParameters(element, false, ref newElement);
        }

        public static void CopyParameters(Element element, bool isCrossFloor, ref Element newElement)
        {
            foreach (Parameter parameter in element.Parameters)
            {
                // Writability is checked on the source only, so a parameter the target cannot
                // accept fails inside the try and is skipped.
                if (!parameter.IsReadOnly && parameter.HasValue)
                {
                    try
                    {
                        // The exact-type test limits the skip to built-in definitions; other
                        // definitions are never skipped here.
                        if (isCrossFloor && parameter.Definition.GetType() == typeof(InternalDefinition))
                        {
                            InternalDefinition internalDefinition = parameter.Definition as InternalDefinition;
                            if (internalDefinition.BuiltInParameter == LevelParam || internalDefinition.BuiltInParameter == ScheduleLevelParam)
                            {
                                continue;
                            }
                        }
                        // ElementId and None storage types have no case, so id-valued parameters
                        // are not copied.
                        switch (parameter.StorageType)
                        {
                            case StorageType.Integer:
                                // If the name lookup yields null or Set throws, the exception is
                                // swallowed and the loop moves on to the next parameter.
                                newElement.GetParameter(parameter.Definition.Name).Set(parameter.AsInteger());
                                break;
                            case StorageType.Double:
                                newElement.GetParameter(parameter.Definition.Name).Set(parameter.AsDouble());
                                break;
                            case StorageType.String:
                                newElement.GetParameter(parameter.Definition.Name).Set(parameter.AsString());
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static void CopyParameters(FamilyInstance instance, ref FamilyInstance newInstance)
        {
            // The local Element variable lets the instance reach the Element overload; the same
            // object is written, so newInstance needs no reassignment.
            Element newElement = newInstance;
            ParameterCopier.CopyParameters(instance, false, ref newElement);
        }

        public static void CopyParameters(FamilyInstance instance, bool isCrossFloor, ref FamilyInstance newInstance)
        {
            Element newElement = newInstance;
            ParameterCopier.CopyParameters(instance, isCrossFloor, ref newElement);
        }

        public static void CopyParameters(Wire wire, ref Wire newWire)
        {
            Element newElement = newWire;
            // The cast selects the general overload; wires are copied without the cross-floor
            // skip.
            ParameterCopier.CopyParameters((Element)wire, false, ref newElement);
        }

        public static bool GetSillHeightParam(FamilyInstance instance, ref double value)
        {
            Parameter parameter = instance.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
            // Returns false and leaves value unchanged when the instance lacks a sill height
            // parameter.
            if (parameter == null)
            {
                return false;
            }
            value = parameter.AsDouble();
            return true;
        }

        public static void SetSillHeightParam(ref FamilyInstance instance, double value)
        {
            // Unlike the getter, there is no null check here, so an instance without this
            // parameter throws.
            instance.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).Set(value);
        }
    }
}
