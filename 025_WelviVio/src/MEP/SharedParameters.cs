/*
 * Creates Revit shared parameters and binds them to a category as instance parameters.
 * DefineSharedParameters runs the steps in order: open or create the shared parameter file, get or
 * create a group, get or create a definition named after that group, then bind it to the category
 * inside a SubTransaction. Each step reports errors through a TaskDialog, and a null file or group
 * stops the sequence early. Because a SubTransaction is used, the caller must already have a
 * Transaction open on the active document.
 */
using WelviVio.LIB;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;

namespace WelviVio.MEP
{
    public class SharedParameters
    {
        /// <summary>
        /// 从文档中创建共享参数文件
        /// </summary>
        /// <param name="app">应用程序</param>
        /// <param name="sharedParamsPath">共享参数文件路径</param>
        /// <returns>定义文件</returns>
        public DefinitionFile CreateSharedParams(Autodesk.Revit.ApplicationServices.Application app,  
            string sharedParamsPath)
        {
            // When the application has no shared parameter file set, or the file at the path is
            // missing, the path is made current, an empty file being written there only if none exists. Otherwise the
            // application's existing file is opened, which need not be sharedParamsPath.
            if(app.SharedParametersFilename.Length == 0 || !System.IO.File.Exists(sharedParamsPath))
            {
                // An empty file is written only when none exists, so an existing file at the path
                // is left untouched.
                if (!System.IO.File.Exists(sharedParamsPath))
                {
                    System.IO.StreamWriter streamWriter =
                        new System.IO.StreamWriter(sharedParamsPath);
                    streamWriter.Close();
                }

                app.SharedParametersFilename = sharedParamsPath;

                string filename = app.SharedParametersFilename;
            }
            try
            {
                // A failure to open the file is shown to the user and turned into null, which
                // DefineSharedParameters treats as a reason to stop.
                return app.OpenSharedParameterFile();
            }
            catch(Exception ex)
            {
                TaskDialog.Show("Error", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 获取或创建共享参数定义文件分组
        /// </summary>
        /// <param name="sharedParamsFile">共享参数定义文件</param>
        /// <param name="sharedParamsGroupName">共享参数定义文件分组名称</param>
        /// <returns>定义文件分组</returns>
        public DefinitionGroup GetOrCreateSharedParamsGroup(DefinitionFile sharedParamsFile,
            string sharedParamsGroupName)
        {
            // Lookup by name yields null when the group is absent, and only then is a new group
            // created.
            DefinitionGroup sharedParamsGroup = sharedParamsFile.Groups[sharedParamsGroupName];
            if (sharedParamsGroup == null)
            {
                try
                {
                    // If creation throws, the error is shown and null is returned.
                    sharedParamsGroup = sharedParamsFile.Groups.Create(sharedParamsGroupName);
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("Error", ex.Message);
                    sharedParamsGroup = null;
                }
            }
            return sharedParamsGroup;
        }

        /// <summary>
        /// 获取或创建定义
        /// </summary>
        /// <param name="sharedGroup">目标分组</param>
        /// <param name="sharedGroupType">目标组的参数类型</param>
        /// <param name="sharedGroupName">目标组的名称</param>
        /// <param name="visible">是否可见</param>
        /// <returns>定义</returns>
        public Definition GetOrCreateSharedParamsDefinition(DefinitionGroup sharedGroup,
            ParameterType sharedGroupType,
            string sharedGroupName,
            bool visible)
        {
            // An existing definition with this name is returned as is, so the type and visibility
            // arguments do not change it.
            Definition sharedParamsDefinition = sharedGroup.Definitions[sharedGroupName];
            if (sharedParamsDefinition == null)
            {
                ExternalDefinitionCreationOptions options = new ExternalDefinitionCreationOptions(sharedGroupName, sharedGroupType);
                options.Visible = visible;
                sharedParamsDefinition = sharedGroup.Definitions.Create(options);
            }
            return sharedParamsDefinition;
        }

        /// <summary>
        /// 将共享参数绑定到指定类别
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="category"></param>
        /// <param name="sharedParamDefinition"></param>
        public void BindParametersToCategory(UIApplication uiApp,
            Category category,
            Definition sharedParamDefinition)
        {
            // The binding goes into the document of the active UI document, so one must be open.
            Document doc = uiApp.ActiveUIDocument.Document;

            CategorySet categories = uiApp.Application.Create.NewCategorySet();
            try
            {
                // A category that cannot be inserted is reported, and binding still proceeds with
                // the set as it stands.
                categories.Insert(category);
            }
            catch(Exception ex)
            {
                TaskDialog.Show("Error", ex.Message);
            }

            // A SubTransaction can only start inside an already open Transaction, and it lets this
            // binding be undone without ending the caller's transaction.
            using (SubTransaction st = new SubTransaction(doc))
            {
                st.Start();
                try
                {
                    // An instance binding puts the parameter on each element of the categories
                    // rather than on their types.
                    Binding binding = uiApp.Application.Create.NewInstanceBinding((CategorySet)categories);
                    // Insert returns false without throwing when the definition is already bound;
                    // the category is then added to the existing binding.
                    if (!doc.ParameterBindings.Insert(sharedParamDefinition, binding))
                    {
                        // The existing binding is cast to ElementBinding, and its category set is
                        // extended and written back with ReInsert, so categories bound earlier are
                        // kept.
                        ElementBinding existing = (ElementBinding)doc.ParameterBindings.get_Item(sharedParamDefinition);
                        CategorySet boundCategories = existing.Categories;
                        boundCategories.Insert(category);
                        existing.Categories = boundCategories;
                        doc.ParameterBindings.ReInsert(sharedParamDefinition, existing);
                    }
                }
                catch (Exception ex)
                {
                    TaskDialog.Show("Error", ex.Message);
                    // After a rollback the status is no longer Started, so the finally block does
                    // not commit.
                    st.RollBack();
                }
                finally
                {
                    // On the success path the SubTransaction is still Started and is committed
                    // here; a status of Error or Proceed is rolled back instead.
                    TransactionStatus tsStatus = st.GetStatus();
                    if (tsStatus == TransactionStatus.Started)
                    {
                        st.Commit();
                    }
                    else if (tsStatus == TransactionStatus.Error || tsStatus == TransactionStatus.Proceed)
                    {
                        st.RollBack();
                    }
                }
            }


        }

        /// <summary>
        /// 为指定类别定义共享参数
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="sharedParamsPath"></param>
        /// <param name="category"></param>
        /// <param name="sharedParamsGroupName"></param>
        /// <param name="sharedParamsGroupType"></param>
        public void DefineSharedParameters(UIApplication uiApp,
            string sharedParamsPath,
            Category category,
            string sharedParamsGroupName,
            ParameterType sharedParamsGroupType)
        {
            var app = uiApp.Application;
            Document doc = uiApp.ActiveUIDocument.Document;

            DefinitionFile sharedParamsFile =
                CreateSharedParams(app,                  
                    sharedParamsPath);
            if (sharedParamsFile == null)
            {
                return;
            }

            var sharedParamsGroup =
                GetOrCreateSharedParamsGroup(sharedParamsFile,
                    sharedParamsGroupName);
            if (sharedParamsGroup == null)
            {
                return;
            }

            // Visibility follows whether the category accepts bound parameters.
            var visible = category.AllowsBoundParameters;

            // The group name doubles as the definition name, so the parameter is named after its
            // group.
            var sharedParamsDefinition =
                GetOrCreateSharedParamsDefinition(sharedParamsGroup,
                    sharedParamsGroupType, sharedParamsGroupName, visible);

            BindParametersToCategory(uiApp, category, sharedParamsDefinition);
        }
    }
}
