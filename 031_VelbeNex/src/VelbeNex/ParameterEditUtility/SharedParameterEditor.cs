/*
 * Registers a shared parameter in the active project. It points the application's shared-parameter
 * file at a given path, opens it, finds or creates the named group and then the named definition
 * in that group, and binds the definition to a set of categories as a type or instance parameter.
 * CreateSharedParams is the only public entry. It stores the path in a static field that
 * GetSharedParameterFileInPdms reads, so that assignment must come before the helpers run. The
 * previous shared-parameter file setting is restored afterwards, but only when one was set.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace VelbeNex.ParameterEditUtility
{
    public class SharedParameterEditor
    {
        #region Private Methods

        /// <summary>
        /// Written by CreateSharedParams and read by GetSharedParameterFileInPdms. It is static, so
        /// it keeps the path from the most recent call.
        /// </summary>
        private static string strParametersPath;

        /// <summary>
        /// Returns false for a blank path without touching the application; otherwise it returns
        /// the result of the binding step. parameterGroup names the group inside the
        /// shared-parameter file, while inputParameterGroup is the Revit parameter group passed to
        /// the binding. A definition already in the file under that name is reused as is, so
        /// defType only matters when the definition is created.
        /// </summary>
        public static bool CreateSharedParams(UIApplication inputApp, string strShareParameterPath, string parameterName,
            string parameterGroup, List<BuiltInCategory> lstBlindingCategory,
            bool bIfTypeBinding = true,
            BuiltInParameterGroup inputParameterGroup = BuiltInParameterGroup.INVALID,
            ParameterType defType = ParameterType.Text)
        {
            if (string.IsNullOrWhiteSpace(strShareParameterPath))
            {
                return false;
            }

            strParametersPath = strShareParameterPath;

            Autodesk.Revit.ApplicationServices.Application application = inputApp.Application;
            Document document = inputApp.ActiveUIDocument.Document;
            // Saved before GetSharedParameterFileInPdms overwrites the setting, so the earlier
            // file can be put back below.
            string filename = application.SharedParametersFilename;

            // Each step may return null on failure; the next step then gives null too, and binding
            // a null definition fails, so the setting below is still restored.
            DefinitionFile definitionFile = GetSharedParameterFileInPdms(application);
            DefinitionGroup group = GetDfgrpDefinitionGroup(definitionFile, parameterGroup);
            Definition definition = AddSharedParameter(group, defType, parameterName);

            bool bIsSuccess = AddSharedParamToProject(application, document, lstBlindingCategory, bIfTypeBinding,
                definition, inputParameterGroup);

            // When no file was set before, the new path stays in place rather than being cleared.
            if (filename != null)
            {
                application.SharedParametersFilename = filename;
            }

            return bIsSuccess;
        }

        /// <summary>
        /// Categories that the document cannot supply or the set rejects are skipped silently, so
        /// the binding may cover fewer categories than requested. Any failure while creating or
        /// inserting the binding gives false instead of throwing.
        /// </summary>
        private static bool AddSharedParamToProject(Application application, Document document,
            List<BuiltInCategory> lstBldInCat, bool bIfTypeBinding, Definition inputDefinition,
            BuiltInParameterGroup b = BuiltInParameterGroup.INVALID)
        {
            CategorySet categorySet = application.Create.NewCategorySet();

            foreach (BuiltInCategory builtInCat in lstBldInCat)
            {
                Category category = document.Settings.Categories[builtInCat];
                try
                {
                    categorySet.Insert(category);
                }
                catch (Exception e)//系统没有包含，大部分发生该错误
                {
                }
            }

            try
            {
                Binding binding = null;
                if (bIfTypeBinding)
                {
                    binding = application.Create.NewTypeBinding(categorySet);
                }
                else
                {
                    binding = application.Create.NewInstanceBinding(categorySet);
                }

                // Inserting a binding changes the document, so the caller must have a transaction
                // open.
                return document.ParameterBindings.Insert(inputDefinition, binding, b);
            }
            catch (Exception e)//系统没有包含，大部分发生该错误
            {
                return false;
            }
        }

        private static DefinitionFile GetSharedParameterFileInPdms(Application application)
        {
            // Changes the application-wide setting as a side effect; CreateSharedParams restores
            // the earlier value afterwards.
            application.SharedParametersFilename = strParametersPath;
            try
            {
                // Any exception here becomes a null result, which the later steps pass along as
                // null.
                Autodesk.Revit.DB.DefinitionFile file = application.OpenSharedParameterFile();

                return file;
            }
            catch (System.Exception e)
            {
                return null;
            }
        }

        private static DefinitionGroup GetDfgrpDefinitionGroup(DefinitionFile file, string groupName)
        {
            if (file == null)
            {
                return null;
            }
            // An existing group with this name is reused. Only a missing group is created, and a
            // failed create yields null.
            DefinitionGroup group = file.Groups[groupName];
            if (group == null)
            {
                try
                {
                    group = file.Groups.Create(groupName);
                }
                catch (Exception e)
                {
                    group = null;
                }
            }
            return group;
        }

        private static Definition AddSharedParameter(DefinitionGroup group,
            ParameterType parameterType, string parameterName)
        {
            if (group == null)
            {
                return null;
            }
            // Looked up by name first so that repeated calls reuse the same definition; a failed
            // create yields null.
            Definition definition = group.Definitions[parameterName];
            if (definition == null)
            {
                try
                {
                    ExternalDefinitionCreationOptions createOption = new ExternalDefinitionCreationOptions(parameterName, parameterType);
                    // Marks the new definition as visible.
                    createOption.Visible = true;
                    definition = group.Definitions.Create(createOption);
                }
                catch (Exception e)
                {
                    definition = null;
                }
            }
            return definition;
        }

        #endregion Private Methods
    }
}
