/*
 * Wraps each input solid with its attached object and collects all their planar face wrappers into
 * one flat list. It then hands the solid wrappers and the per-axis counts to a FaceGroupHandler
 * held by the base class.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace VelbeNex.FaceCalculateUtility
{
    public class SolidFaceCalculateManager : BaseCalculateManager
    {
        // 实体封装
        List<SolidPacker> _lstSolidPacker;
        public List<SolidPacker> LstSolidPacker { get => _lstSolidPacker; private set => _lstSolidPacker = value; }


        // 构造器
        public SolidFaceCalculateManager(Dictionary<Solid, object> inputSolid, uint nXDirectionNumber = 1, uint nYDirectionNumber = 1, uint nZDirectionNumber = 1)
        {
            // A null dictionary is treated as empty, giving no packers and no faces rather than an
            // exception.
            if (inputSolid == null)
            {
                inputSolid = new Dictionary<Solid, object>();
            }
            // 创建实体封装
            LstSolidPacker = inputSolid.Select(a => new SolidPacker(a.Key, a.Value)).ToList();
            LstAllInputFace = new List<PlanarFacePacker>();
            // Faces are appended packer by packer, so each solid's faces stay contiguous in the
            // flat list.
            foreach (SolidPacker item in LstSolidPacker)
            {
                LstAllInputFace.AddRange(item.ThisLstFace);
            }
            // 判定预设方向
            BaseCalculateManager.EnsureNonZero(ref nXDirectionNumber);
            BaseCalculateManager.EnsureNonZero(ref nYDirectionNumber);
            BaseCalculateManager.EnsureNonZero(ref nZDirectionNumber);
            // 执行排序方法更新所有预设方向
            this.m_useFaceGroupHandler = new FaceGroupHandler(this.LstSolidPacker.Cast<BasePacker>().ToList(), (int)nXDirectionNumber, (int)nYDirectionNumber, (int)nZDirectionNumber);
        }

    }
}
