using System;
using System.Runtime.InteropServices;

namespace Gpc;

/// <summary>
/// Concrete implementation of the <see cref="ITristrip"/> interface that wraps a unmanaged native tristrip.
/// </summary>
public sealed class Tristrip : AbstractDisposable, ITristrip
{
    private unsafe gpc_tristrip* mNativeTristrip;

    internal unsafe Tristrip(gpc_tristrip* nativeTristrip)
    {
        mNativeTristrip = nativeTristrip;
    }

    // free any native resources
    private unsafe void DisposeNative()
    {
        // Strip contents are freed before the struct itself is deleted.
        Module1.gpc_free_tristrip(mNativeTristrip);
        Module1.delete(mNativeTristrip);
        mNativeTristrip = null;
    }

    private unsafe void FinalizeNative()
    {
        Module1.gpc_free_tristrip(mNativeTristrip);
        Module1.delete(mNativeTristrip);
        mNativeTristrip = null;
    }

    protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposeManaged)
    {
        if (disposeManaged)
        {
            try
            {
                // The return still runs the finally block, so the base class is told about
                // disposal even if the native release throws.
                DisposeNative();
                return;
            }
            finally
            {
                base.Dispose(true);
            }
        }
        try
        {
            // Finalizer path: the same native release as DisposeNative, then the base class is
            // called with false.
            FinalizeNative();
        }
        finally
        {
            base.Dispose(false);
        }
    }
}

/// <summary>
/// Concrete implementation of the <see cref="IPolygon"/> interface that wraps a unmanaged native polygon.
/// </summary>
public sealed partial class Polygon : AbstractDisposable, IPolygon
{
    private unsafe gpc_polygon* mNativePolygon;

    internal unsafe Polygon(gpc_polygon* nativePolygon)
    {
        mNativePolygon = nativePolygon;
    }

    // free any native resources
    private unsafe void DisposeNative()
    {
        // Contour storage has to be released through gpc_free_polygon before delete, since delete
        // frees only the 24-byte struct.
        Module1.gpc_free_polygon(mNativePolygon);
        Module1.delete(mNativePolygon);
        // Clearing the pointer keeps the freed struct from being reached through this object.
        mNativePolygon = null;
    }

    // free any native resources
    private unsafe void FinalizeNative()
    {
        Module1.gpc_free_polygon(mNativePolygon);
        Module1.delete(mNativePolygon);
        mNativePolygon = null;
    }

    /// <summary>
    /// Perform a polygon clip operation against this polygon. Does not alter current state of this polygon.
    /// </summary>
    /// <param name="clipPolygon">Supplies polygon to clip with.</param>
    /// <param name="op">Supplies the clip operation.</param>
    /// <returns>A new polygon containing the result of the clip operation.</returns>
    public unsafe IPolygon ClipPolygon(IPolygon clipPolygon, ClipOp op)
    {
        ThrowIfDisposed();

        // allocate native polygon
        gpc_polygon* newPoly = (gpc_polygon*)Module1.@new(24uL);

        // get the clip polygon's native polygon
        IntPtr clipPolygonHandle = clipPolygon.GetNativeHandle();
        // No disposed check is made on clipPolygon, so its handle is passed on as-is, even when it
        // is null.
        gpc_polygon* nativeClipPolygon = (gpc_polygon*)clipPolygonHandle;

        // perform clip
        Module1.gpc_polygon_clip(op, mNativePolygon, nativeClipPolygon, newPoly);

        // wrap in managed object
        IPolygon result = new Polygon(newPoly);

        // return clip result
        return result;
    }

    /// <summary>
    /// Perform a tristrip clip operation against this polygon. Does not alter current state of this polygon.
    /// </summary>
    /// <param name="clipPolygon">Supplies polygon to clip with.</param>
    /// <param name="op">Supplies the clip operation.</param>
    /// <returns>A new tristrip containing the result of the clip operation.</returns>
    public unsafe ITristrip ClipTristrip(IPolygon clipPolygon, ClipOp op)
    {
        ThrowIfDisposed();

        // allocate native tristrip
        gpc_tristrip* newTristrip = (gpc_tristrip*)Module1.@new(16uL);

        // get the clip polygon's native polygon
        IntPtr clipPolygonHandle = clipPolygon.GetNativeHandle();
        gpc_polygon* nativeClipPolygon = (gpc_polygon*)clipPolygonHandle;

        // perform clip
        Module1.gpc_tristrip_clip(op, mNativePolygon, nativeClipPolygon, newTristrip);

        // wrap in managed object
        ITristrip result = new Tristrip(newTristrip);

        // return clip result
        return result;
    }

    /// <summary>
    /// Generate a tristrip from this polygon. Does not alter current state of this polygon.
    /// </summary>
    /// <returns>A new tristrip representing the polygon.</returns>
    public unsafe ITristrip ToTristrip()
    {
        ThrowIfDisposed();

        // allocate native tristrip
        gpc_tristrip* newTristrip = (gpc_tristrip*)Module1.@new(16uL);

        // perform conversion
        Module1.gpc_polygon_to_tristrip(mNativePolygon, newTristrip);

        // wrap in managed object
        ITristrip result = new Tristrip(newTristrip);

        // return new tristrip, caller is expected to delete
        return result;
    }

    /// <summary>
    /// Return a handle to the native polygon associated with this object.
    /// </summary>
    /// <returns>A handle to the native gpc polygon.</returns>
    public unsafe IntPtr GetNativeHandle()
    {
        // The returned handle is valid only while this object is undisposed; disposal frees the
        // memory it points to.
        return new((void*)mNativePolygon);
    }

    /// <summary>
    /// Returns count of polygons within this polygon. Does not count number of vertices.
    /// </summary>
    /// <returns>Count of polygons.</returns>
    public unsafe int Count()
    {
        // Reads the first field of the native struct, the contour count, as a 32-bit int; no
        // disposed check is made here.
        return *(int*)mNativePolygon;
    }

    protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposeManaged)
    {
        if (disposeManaged)
        {
            try
            {
                // Native memory is freed on both paths, because the GC never reclaims it.
                DisposeNative();
                return;
            }
            finally
            {
                base.Dispose(true);
            }
        }
        try
        {
            FinalizeNative();
        }
        finally
        {
            base.Dispose(false);
        }
    }
}

/// <summary>
/// Concrete implementation of the <see cref="PolygonFactory"/> interface that provides a dll-safe way to create polygon objects.
/// </summary>
public sealed class PolygonFactoryImpl : PolygonFactory
{
    protected sealed override IPolygon _Create()
    {
        return new Polygon();
    }
}
