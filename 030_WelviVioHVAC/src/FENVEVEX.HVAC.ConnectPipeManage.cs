/*
 * Resolves the fitting family types used to join pipes and applies them to lists of pipes.
 * GetFamilySymbolName maps a ConnectPipeStyle to a fixed family name. GetFamilySymbolByName finds
 * that type in the document and, if it is missing, loads the matching .rfa file from disk. The two
 * Set methods each resolve one type from the first pipe's document and then give it to every
 * pipe's HYPiping wrapper. Failures come back as message strings, not exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using WelviVio.LIB; 

namespace WelviVio.HVAC
{     
    /// <summary>
    /// 连接管道的管理类
    /// </summary>
    public class ConnectPipeManage
    {

        /// <summary>
        /// 获取连接管件的族名称
        /// </summary>
        /// <param name="pipeStyle"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFamilySymbolName(ConnectPipeStyle pipeStyle)
        {
            // Any style without a case below returns this empty string, and SetPipeReduceFitting
            // treats an empty name as a failure.
            string s = "";
            switch (pipeStyle)
            {
                //弯头
                case ConnectPipeStyle.Elbow:
                    s = "斜接弯 - 融接";
                    break;
                //三通
                case ConnectPipeStyle.Tee:
                    s = "斜三通 - 融接";
                    break;
                //四通
                case ConnectPipeStyle.Cross:
                    s = "斜四通 - 融接";
                    break;
                //变径
                case ConnectPipeStyle.Reduce:
                    s = "减壁渐缩管 - 融接";
                    break;
                // Back uses the same family name as Elbow.
                case ConnectPipeStyle.Back:
                    s = "斜接弯 - 融接";
                    break;
            }
            return s;
        }
        /// <summary>
        /// 获取族
        /// </summary>
        /// <param name="fsName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilySymbol GetFamilySymbolByName(string fsName, Document doc, ref string loadMSG)
        {
            FamilySymbol res = null;
            // loadMSG is written only on these failure paths; when a type is found it keeps the
            // caller's value.
            if (string.IsNullOrEmpty(fsName)) { loadMSG = "管件族名称不得为空"; return res; }
            // The document is searched first, so the file is loaded only when the type is not
            // already present.
            res = BradaDor.GetFamilySymbol(fsName, doc);
            if (res == null)
            {
                // The path is FamilyLocation, then the Revit version folder, then a fixed
                // subfolder, then the name plus ".rfa", so the file name must equal the type name.
                string fpath = System.IO.Path.Combine(
                               WelviVio.LIB.Product.FamilyLocation,
                               WelviVio.Revit.RevitVersion.Version,
                               "暖通",
                               fsName + ".rfa"
                               );
                if (!System.IO.File.Exists(fpath))
                {
                    loadMSG = "管件族不存在";
                    return res;
                }
                // A Revit SubTransaction can only start inside an open Transaction, so callers
                // must already have one running on doc.
                SubTransaction t = new SubTransaction(doc);
                t.Start();
                Autodesk.Revit.DB.Family family = null;
                doc.LoadFamily(fpath, out family);
                // If no family is loaded, the subtransaction is rolled back and null is returned
                // without setting loadMSG.
                if (family == null) { t.RollBack(); return null; }
                // The search runs again after loading; it finds the type only if the loaded family
                // has a type with exactly this name.
                res = BradaDor.GetFamilySymbol(fsName, doc);
                t.Commit();
            }
            return res;

        }

        /// <summary>
        /// 设置管道变径
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SetPipeReduceFitting(IList<Pipe> pipes)
        {
            string loadMSG = "";
            if (pipes == null || pipes.Count <= 0) { return "管道集合为空"; }
            // The type is resolved only in the first pipe's document, so all pipes are expected to
            // belong to that document.
            Document doc = pipes[0].Document;
            // This variable holds the reducer family name from the Reduce case.
            string elbowName = GetFamilySymbolName(ConnectPipeStyle.Reduce);
            if (string.IsNullOrEmpty(elbowName)) { return "无法获取风管弯头族名称"; }
            FamilySymbol elbowFs = GetFamilySymbolByName(elbowName, doc, ref loadMSG);
            if (elbowFs == null) { return loadMSG; }
            foreach (var pipe in pipes)
            {
                // Each pipe's wrapper swaps its first transition fitting for the resolved type.
                new HYPiping<Pipe>(pipe).ChangeFirstTransition(elbowFs);
            } 
            return loadMSG;
        }
         
        /// <summary>
        /// 设置管道弯头
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SetPipeElbowFitting(IList<Pipe> pipes , string elbowName)
        {
            string loadMSG = "";
            if (pipes == null || pipes.Count <= 0) { return "管道集合为空"; }
            Document doc = pipes[0].Document;
            // Here the family name comes from the caller and is not checked against
            // GetFamilySymbolName.
            if (string.IsNullOrEmpty(elbowName)) { return "无法获取风管弯头族名称"; }
            FamilySymbol elbowFs = GetFamilySymbolByName(elbowName, doc, ref loadMSG);
            if (elbowFs == null) { return loadMSG; }
            foreach (var pipe in pipes)
            {
                new HYPiping<Pipe>(pipe).ChangeFirstElbow(elbowFs);
            }
            return loadMSG;
        }

    }
}
