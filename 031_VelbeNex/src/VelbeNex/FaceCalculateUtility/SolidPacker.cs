/*
 * Pairs one solid with an arbitrary associated object and fills the inherited face list. Each
 * planar face the base helper returns is wrapped in a PlanarFacePacker that links back to this
 * packer.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace VelbeNex.FaceCalculateUtility
{
    public class SolidPacker : BasePacker
    {
        #region 属性
        private Solid _pSolid;
        public Solid ThisSolid { get => _pSolid; set => _pSolid = value; }

        // 同时保存了实体的引用对象
        private object _PSolidTarget;
        public object ThisTarget { get => _PSolidTarget; set => _PSolidTarget = value; }
        #endregion

        #region 构造器
        internal SolidPacker(Solid input, object inputTarget)
        {
            this.ThisSolid = input;
            this.ThisTarget = inputTarget;
            foreach (var item in BasePacker.GetSolidPlanarFace(input))
            {
                // Passing this lets every face wrapper reach its owning solid and target.
                this.ThisLstFace.Add(new PlanarFacePacker(item, this));
            }
        }

        #endregion
    }
}
