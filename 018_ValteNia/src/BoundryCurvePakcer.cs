/*
 * Carries an outline of boundary curves to later steps, together with two points, a flag named
 * IfCorner and five numbers. All of them are set once in the constructor, where the numbers are
 * unpacked from an array by position. They are exposed only through getters, some public and some
 * internal.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace ValteNia
{
    public class BoundryCurvePakcer
    {
        private XYZ mStartPoint;

        private XYZ mEndPoint;

        /// <summary>
        /// Stored by reference, so changes the caller makes to the list after construction show up
        /// through LstBoundryCurves.
        /// </summary>
        private List<Curve> mLstBoundryCurves;

        private bool mIfCorner;

        private double mDeep;
        private double mThickness;
        private double mSpaceValue;
        private double mOffsetValue;

        private int mMaxCountPerLayer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BoundryCurvePakcer(XYZ startPoint, XYZ endPoint, List<Curve> lstBoundryCurves, bool ifCorner, double[] valueParams)
        {
            this.mStartPoint = startPoint;
            this.mEndPoint = endPoint;
            this.mIfCorner = ifCorner;
            this.mLstBoundryCurves = lstBoundryCurves;
            this.mDeep = valueParams[0];
            this.mThickness = valueParams[1];
            this.mSpaceValue = valueParams[2];
            // The cast truncates toward zero, so 3.9 becomes 3.
            this.mMaxCountPerLayer = (int)valueParams[3];
            this.mOffsetValue = valueParams[4];
        }

        public double Deep
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mDeep;
            }
        }

        internal double Thickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mThickness;
            }
        }

        internal double SpaceValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mSpaceValue;
            }
        }

        internal int MaxCountPerLayer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mMaxCountPerLayer;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetPoint(int index)
        {
            if (index == 0)
            {
                return this.mStartPoint;
            }
            return this.mEndPoint;
        }

        internal bool IfCorner
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mIfCorner;
            }
        }

        public List<Curve> LstBoundryCurves
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mLstBoundryCurves;
            }
        }

        public double OffsetValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mOffsetValue;
            }
        }
    }
}
