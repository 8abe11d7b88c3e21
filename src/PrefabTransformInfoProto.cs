/*
 * Plain protobuf-net message with twelve auto-properties (an int, a string and ten floats), each
 * bound to a fixed field tag from 1 to 12. The tags, not the property order, define the wire
 * format.
 */
using ProtoBuf;

[ProtoContract]
public class PrefabTransformInfoProto
{
    /// <summary>
    /// An explicit public parameterless constructor, which protobuf-net can use to create the
    /// object before setting its members during deserialization.
    /// </summary>
    public PrefabTransformInfoProto()
    {

    }

    /// <summary>
    /// Renumbering or reusing a tag breaks reading data that was written with the old numbers.
    /// </summary>
    [ProtoMember( 1 ) ]
    public int hashkey
    {
        get;
        set;
    }

    [ProtoMember( 2 ) ]
    public string name
    {
        get;
        set;
    }

    [ProtoMember( 3 ) ]
    public float px
    {
        get;
        set;
    }

    [ProtoMember( 4 ) ]
    public float py
    {
        get;
        set;
    }

    [ProtoMember( 5 ) ]
    public float pz
    {
        get;
        set;
    }

    [ProtoMember( 6 ) ]
    public float rw
    {
        get;
        set;
    }

    [ProtoMember( 7 ) ]
    public float rx
    {
        get;
        set;
    }

    [ProtoMember( 8 ) ]
    public float ry
    {
        get;
        set;
    }

    [ProtoMember( 9 ) ]
    public float rz
    {
        get;
        set;
    }

    [ProtoMember( 10 ) ]
    public float sx
    {
        get;
        set;
    }

    [ProtoMember( 11 ) ]
    public float sy
    {
        get;
        set;
    }

    [ProtoMember( 12 ) ]
    public float sz
    {
        get;
        set;
    }
}
