/*
 * Builds one Revit ElementFilter from a list of wrapped filters, remapping the spatial ones
 * through a Transform. The constructor stores the wrappers, an optional callback that makes an
 * extra filter, and the transform. WithTransform makes a new instance whose transform is the
 * result of ComposeTransform. BuildFilter walks the wrappers and sends each "additional" spatial
 * filter to a private helper, which rebuilds it from transformed geometry and keeps its tolerance
 * and inversion. It ORs those rebuilt filters together, then ANDs that result with the other
 * filters and with the callback's filter.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using LinkFilterWrappers;
using VelbeNex.ElementSearchUtility.LinkDocumentSuite;
using Transforms;
using TransformUtility = VelbeNex.TransformUtility;

namespace LinkFilterTransforms
{
    internal class TransformedLinkFilterSet : ScopedFilterBase
    {
        /// <summary>
        /// Holds the caller's own list object when one is given, not a copy. A null argument
        /// becomes an empty list.
        /// </summary>
        private List<WrapperFilterAssit> filters;
        /// <summary>
        /// Called in BuildFilter with the current transform, and may be null. Its result is ANDed
        /// in only when it is not null.
        /// </summary>
        private CustomGetElementFilter customFilter;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TransformedLinkFilterSet(List<WrapperFilterAssit> lstFilter, Transform inputTransform, CustomGetElementFilter getFilter = null) : base(inputTransform)
        {
            this.filters = new List<WrapperFilterAssit>();
            
            // An empty list makes the loop in BuildFilter run zero times, so the result then holds
            // only the callback's filter, if there is one.
            if (lstFilter != null)
            {
                this.filters = lstFilter;
            }
            else
            {
                this.filters = new List<WrapperFilterAssit>();
            }

            this.customFilter = getFilter;

            // The flag is set only when at least one wrapper is additional or a callback is
            // present; otherwise it keeps its default of false. For example, two non-additional
            // wrappers and no callback leave it false.
            if(this.filters.Where(x => x.GetIsAdditional()).Count() > 0 || this.customFilter != null)
            {
                this.RequiresFiltering = true;
            }

            // The same transform was already passed to the base constructor, and BuildFilter and
            // the helpers read this field.
            this.transform = inputTransform;
        }
        private bool requiresFiltering;

        internal bool RequiresFiltering
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.requiresFiltering;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.requiresFiltering = value;
            }
        }

        /// <summary>
        /// Copies the wrappers into a fresh list so the new instance does not share this list
        /// object. The wrapper objects themselves and the callback are still shared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TransformedLinkFilterSet WithTransform(Transform inputTransform)
        {
            List<WrapperFilterAssit> lstFilter = new List<WrapperFilterAssit>();
            lstFilter.AddRange(this.filters);

            var newTransform = ComposeTransform(inputTransform);

            return new TransformedLinkFilterSet(lstFilter, newTransform, this.customFilter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override ElementFilter BuildFilter()
        {
            List<ElementFilter> lstElementFilter = new List<ElementFilter>();
            ElementFilter ivcElementOrFilter = null;
            ElementFilter tempElementFilter = null;
            foreach (var item in this.filters)
            {
                // A wrapper with a null filter is skipped and adds nothing to either the AND or
                // the OR group.
                if (item.GetFilter() != null)
                {
                    // Reset on each pass so that a filter rebuilt on an earlier pass is not ORed
                    // in a second time. The owner-view branch and the plain branch leave it null.
                    tempElementFilter = null;


                    if (item.GetIsAdditional() && item.GetFilter() is BoundingBoxContainsPointFilter)
                    {
                        tempElementFilter = this.TransformContainsPointFilter(item.GetFilter());
                    }
                    else if (item.GetIsAdditional() && item.GetFilter() is BoundingBoxIntersectsFilter)
                    {
                        tempElementFilter = this.TransformIntersectsFilter(item.GetFilter());
                    }
                    else if (item.GetIsAdditional() && item.GetFilter() is BoundingBoxIsInsideFilter)
                    {
                        tempElementFilter = this.TransformIsInsideFilter(item.GetFilter());
                    }
                    else if (item.GetIsAdditional() && item.GetFilter() is ElementIntersectsSolidFilter)
                    {
                        tempElementFilter = this.TransformSolidFilter(item.GetFilter());
                    }
                    else if (item.GetIsAdditional() && item.GetFilter() is ElementOwnerViewFilter)
                    {
                        // An additional owner-view filter is kept only when there is no transform.
                        // With a transform it is dropped entirely, going to neither the AND list
                        // nor the OR chain.
                        if (this.transform == null)
                        {
                            lstElementFilter.Add(item.GetFilter());
                        }
                    }
                    else
                    {
                        // This branch takes every non-additional filter and any additional filter
                        // of another type, and ANDs it in unchanged.
                        lstElementFilter.Add(item.GetFilter());
                    }

                    if (tempElementFilter != null)
                    {
                        // Chains the rebuilt spatial filters left to right. For example, an
                        // additional intersects filter followed by an additional contains-point
                        // filter gives LogicalOrFilter(intersects', point').
                        if (ivcElementOrFilter == null)
                        {
                            ivcElementOrFilter = tempElementFilter;
                        }
                        else
                        {
                            ivcElementOrFilter = new LogicalOrFilter(ivcElementOrFilter, tempElementFilter);
                        }
                    }
                }
            }

            if (ivcElementOrFilter != null)
            {
                lstElementFilter.Add(ivcElementOrFilter);
            }


            // The callback receives the transform as stored, which may be null.
            if (this.customFilter != null)
            {
                var customElementFilter = this.customFilter.Invoke(this.transform);
                if (customElementFilter != null)
                {
                    lstElementFilter.Add(customElementFilter);
                }
            }


            // The AND list holds, in order, the plain filters, then the single OR group if there
            // is one, then the callback's filter.
            return new LogicalAndFilter(lstElementFilter);
        }

        /// <summary>
        /// Every transform helper returns the input filter unchanged when there is no transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ElementFilter TransformIsInsideFilter(ElementFilter filter)
        {
            ElementFilter outline_ElementFilter;
            if (this.transform != null)
            {
                var outline = (filter as BoundingBoxIsInsideFilter).GetBoundingBox();

                XYZ outMaxInPoint;
                XYZ outMinInPoint;
                // The filter is rebuilt from the returned box, which encloses all eight moved
                // corners. The two out points are not used here.
                outline = TransformOutline(out outMaxInPoint, out outMinInPoint, outline);

                var tolerance = (filter as BoundingBoxIsInsideFilter).Tolerance;
                var inverted = filter.Inverted;

                outline_ElementFilter = new BoundingBoxIsInsideFilter(outline, tolerance, inverted);
            }
            else
            {
                outline_ElementFilter = filter;
            }

            return outline_ElementFilter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ElementFilter TransformIntersectsFilter(ElementFilter filter)
        {
            ElementFilter outline_ElementFilter;
            if (this.transform != null)
            {
                //transform bounding box.
                var outline = (filter as BoundingBoxIntersectsFilter).GetBoundingBox();

                XYZ outMaxInPoint;
                XYZ outMinInPoint;
                outline = TransformOutline(out outMaxInPoint, out outMinInPoint, outline);

                var tolerance = (filter as BoundingBoxIntersectsFilter).Tolerance;
                var inverted = filter.Inverted;

                outline_ElementFilter = new BoundingBoxIntersectsFilter(outline, tolerance, inverted);
            }
            else
            {
                outline_ElementFilter = filter;
            }

            return outline_ElementFilter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ElementFilter TransformContainsPointFilter(ElementFilter filter)
        {
            ElementFilter boundingBoxContain_ElementFilter;
            if (this.transform != null)
            {
                var point = (filter as BoundingBoxContainsPointFilter).Point;
                var tolerance = (filter as BoundingBoxContainsPointFilter).Tolerance;
                var inverted = filter.Inverted;

                // Only the point moves. Tolerance and inversion are copied over.
                boundingBoxContain_ElementFilter = new BoundingBoxContainsPointFilter(TransformUtility.TransformUtilityMethod.TransformPoint(point, this.transform), tolerance, inverted);
            }
            else
            {
                boundingBoxContain_ElementFilter = filter;
            }

            return boundingBoxContain_ElementFilter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ElementFilter TransformSolidFilter(ElementFilter filter)
        {
            ElementFilter tempELementFilter;
            if (this.transform != null)
            {
                var solid = (filter as ElementIntersectsSolidFilter).GetSolid();

                // With no solid, the original filter is returned untransformed, even though a
                // transform exists.
                if (null == solid)
                {
                    return filter;
                }

                var inverted = filter.Inverted;

                solid = TransformUtility.TransformUtilityMethod.TransformSolid(solid, this.transform);
                tempELementFilter = new Autodesk.Revit.DB.ElementIntersectsSolidFilter(solid, inverted);

            }
            else
            {
                tempELementFilter = filter;
            }

            return tempELementFilter;
        }

        /// <summary>
        /// The out values are the two transformed extreme corners. The returned Outline is the
        /// axis-aligned box around all eight transformed corners, which can differ from those two
        /// points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Outline TransformOutline(out XYZ maxPoint, out XYZ minPoint, Outline outline)
        {
            maxPoint = TransformUtility.TransformUtilityMethod.TransformPoint(outline.MaximumPoint, this.transform);
            minPoint = TransformUtility.TransformUtilityMethod.TransformPoint(outline.MinimumPoint, this.transform);
            // The box round all eight corners moved, as a turned link swaps or skews its corners.
            List<XYZ> corners = Enumerable.Range(0, 8).Select(i => TransformUtility.TransformUtilityMethod.TransformPoint(new XYZ(((i & 1) == 0 ? outline.MinimumPoint : outline.MaximumPoint).X, ((i & 2) == 0 ? outline.MinimumPoint : outline.MaximumPoint).Y, ((i & 4) == 0 ? outline.MinimumPoint : outline.MaximumPoint).Z), this.transform)).ToList();
            // For example, if TransformPoint turns (x,y) into (-y,x), the box min (0,0,0) max
            // (2,1,0) has corners that land at (0,0), (0,2), (-1,0) and (-1,2). The result is then
            // min (-1,0,0) max (0,2,0).
            outline = new Outline(new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)), new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z)));

            return outline;
        }
    }
}
