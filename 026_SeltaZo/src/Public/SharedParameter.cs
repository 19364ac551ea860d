using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace Assist
{
    /// <summary>
    /// Binds named shared parameters to one category of a document: the definitions are made in the
    /// named group of the session's shared parameter file (a file in the temp folder when the session
    /// has none), then bound to the category as instance parameters.
    /// </summary>
    public static class SharedParameter
    {
        public static bool InsertSharedParameter(Document doc, BuiltInCategory category, string strGroupName,
            Dictionary<string, ParameterType> dicParameters, bool bReInsert, bool bVisible)
        {
            Autodesk.Revit.ApplicationServices.Application app = doc.Application;
            if (string.IsNullOrEmpty(app.SharedParametersFilename) || !File.Exists(app.SharedParametersFilename))
            {
                string strFile = Path.Combine(Path.GetTempPath(), "WelviVioSharedParameters.txt");
                if (!File.Exists(strFile))
                    File.WriteAllText(strFile, string.Empty);
                app.SharedParametersFilename = strFile;
            }
            DefinitionFile definitionFile = app.OpenSharedParameterFile();
            if (definitionFile == null)
                return false;
            DefinitionGroup group = definitionFile.Groups.get_Item(strGroupName) ?? definitionFile.Groups.Create(strGroupName);

            CategorySet categorySet = app.Create.NewCategorySet();
            categorySet.Insert(doc.Settings.Categories.get_Item(category));
            InstanceBinding binding = app.Create.NewInstanceBinding(categorySet);

            bool bResult = true;
            foreach (KeyValuePair<string, ParameterType> parameter in dicParameters)
            {
                Definition definition = group.Definitions.get_Item(parameter.Key)
                    ?? UnifiedModified.GetDefinition(group, parameter.Key, parameter.Value, bVisible, true);
                if (definition == null)
                {
                    bResult = false;
                    continue;
                }
                if (!doc.ParameterBindings.Contains(definition))
                    bResult &= doc.ParameterBindings.Insert(definition, binding);
                else if (bReInsert)
                    bResult &= doc.ParameterBindings.ReInsert(definition, binding);
            }
            return bResult;
        }
    }
}
