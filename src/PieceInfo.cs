/*
 * Holds a record of an int id, an int count and a bool flag as a protobuf message described by
 * message type 3 of UserDataReflection. Encoding writes only the fields that differ from their
 * defaults, using tags 8, 16 and 24 for fields 1 to 3. Decoding reads those tags back and keeps
 * any other tag in _unknownFields so it can be written again. Equality compares all three fields
 * plus the unknown set, and MergeFrom copies only non-default fields from another message.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

/// <summary>描述一块拼图的信息
/// 简化不用和user_data.proto统一
/// </summary>
public sealed class PieceInfo : pb::IMessage<PieceInfo> {
  /// <summary>
  /// Null until an unrecognized tag is read or merged in; WriteTo and CalculateSize include it only
  /// when set.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PieceInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PieceInfo(PieceInfo other) : this() {
    iJigsawID_ = other.iJigsawID_;
    iCount_ = other.iCount_;
    bPreview_ = other.bPreview_;
    // Unknown fields are cloned rather than shared with other.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  private static readonly pb::MessageParser<PieceInfo> _parser = new pb::MessageParser<PieceInfo>(() => new PieceInfo());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<PieceInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 3 must match this message's position in UserDataReflection's descriptor list.
    get { return global::UserDataReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public PieceInfo Clone() {
    return new PieceInfo(this);
  }

  /// <summary>Field number for the "iJigsawID" field.</summary>
  public const int IJigsawIDFieldNumber = 1;
  private int iJigsawID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int IJigsawID {
    get { return iJigsawID_; }
    set {
      iJigsawID_ = value;
    }
  }

  /// <summary>Field number for the "iCount" field.</summary>
  public const int ICountFieldNumber = 2;
  private int iCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int ICount {
    get { return iCount_; }
    set {
      iCount_ = value;
    }
  }

  /// <summary>Field number for the "bPreview" field.</summary>
  public const int BPreviewFieldNumber = 3;
  private bool bPreview_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool BPreview {
    get { return bPreview_; }
    set {
      bPreview_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as PieceInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(PieceInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (IJigsawID != other.IJigsawID) return false;
    if (ICount != other.ICount) return false;
    if (BPreview != other.BPreview) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    // Only non-default fields are mixed in, combined with XOR starting from 1, so a message with
    // all defaults hashes to 1.
    if (IJigsawID != 0) hash ^= IJigsawID.GetHashCode();
    if (ICount != 0) hash ^= ICount.GetHashCode();
    if (BPreview != false) hash ^= BPreview.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    if (IJigsawID != 0) {
      output.WriteRawTag(8);
      // Tag 8 is field 1 as a varint (1 << 3 | 0). WriteInt32 sign-extends negatives, so -1 costs
      // ten bytes here.
      output.WriteInt32(IJigsawID);
    }
    if (ICount != 0) {
      output.WriteRawTag(16);
      output.WriteInt32(ICount);
    }
    if (BPreview != false) {
      // Tag 24 is field 3 as a varint (3 << 3 | 0); a false flag is not written.
      output.WriteRawTag(24);
      output.WriteBool(BPreview);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (IJigsawID != 0) {
      // ComputeInt32Size matches WriteInt32: 5 gives 1 + 1 = 2 bytes, and a negative value gives 1
      // + 10 = 11.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(IJigsawID);
    }
    if (ICount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ICount);
    }
    if (BPreview != false) {
      // A true bool is one tag byte plus one value byte.
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(PieceInfo other) {
    if (other == null) {
      return;
    }
    // A zero id or count, or a false flag, in other leaves this message's value unchanged, so
    // merging cannot clear a field.
    if (other.IJigsawID != 0) {
      IJigsawID = other.IJigsawID;
    }
    if (other.ICount != 0) {
      ICount = other.ICount;
    }
    if (other.BPreview != false) {
      BPreview = other.BPreview;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Reading stops when ReadTag returns 0 at the end of the input, and a repeated tag overwrites
    // the earlier value.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        // Unknown tags are kept in _unknownFields so WriteTo can write them back.
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          IJigsawID = input.ReadInt32();
          break;
        }
        case 16: {
          ICount = input.ReadInt32();
          break;
        }
        case 24: {
          BPreview = input.ReadBool();
          break;
        }
      }
    }
  }

}
