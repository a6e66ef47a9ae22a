/*
 * Tests whether a given layer's bit is set in a LayerMask.
 */
using UnityEngine;

namespace YOLO
{
    public static class LayerMaskExtensions  
    {
        public static bool ContainsLayer(this LayerMask layerMask, int layer)
        {
            // OR-ing in bit 1 << layer leaves the mask unchanged only if that bit was already set;
            // for example, layer 3 checks bit value 8.
            return layerMask == (layerMask | (1 << layer));
        }
    }
}
