/*
 * Three attributes with no members, used only as tags on serialized fields, as EntityFactory does
 * with DisableInPlayMode.
 */
using UnityEngine;

namespace YOLO
{
    public class DisableInPlayModeAttribute : PropertyAttribute { }

    public class LabelAttribute : PropertyAttribute { }

    public class MandatoryReferenceAttribute : PropertyAttribute { }
}
