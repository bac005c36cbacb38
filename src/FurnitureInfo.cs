/*
 * Holds a furniture record of two unsigned integers, FurnitureIndex and CurChosenFurnitureID, as a
 * protobuf message whose schema is message type 8 in UserDataReflection. WriteTo and CalculateSize
 * encode only nonzero fields, each as a one-byte tag followed by a varint, and
 * MergeFrom(CodedInputStream) reads the same tags back. Tags it does not know are kept in
 * _unknownFields and written out again, so unrecognized data survives a read and rewrite.
 * Equality, hashing and cloning all cover both fields and the unknown set.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

/// <summary>家具
/// </summary>
public sealed class FurnitureInfo : pb::IMessage<FurnitureInfo> {
  /// <summary>
  /// Null until an unrecognized tag is read or merged in.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public FurnitureInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public FurnitureInfo(FurnitureInfo other) : this() {
    // Unknown fields go through UnknownFieldSet.Clone rather than sharing the reference held by
    // other.
    furnitureIndex_ = other.furnitureIndex_;
    curChosenFurnitureID_ = other.curChosenFurnitureID_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  private static readonly pb::MessageParser<FurnitureInfo> _parser = new pb::MessageParser<FurnitureInfo>(() => new FurnitureInfo());

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<FurnitureInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 8 must match this message's position in UserDataReflection's descriptor list.
    get { return global::UserDataReflection.Descriptor.MessageTypes[8]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public FurnitureInfo Clone() {
    return new FurnitureInfo(this);
  }

  /// <summary>Field number for the "furnitureIndex" field.</summary>
  public const int FurnitureIndexFieldNumber = 1;
  private uint furnitureIndex_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint FurnitureIndex {
    get { return furnitureIndex_; }
    set {
      furnitureIndex_ = value;
    }
  }

  /// <summary>Field number for the "curChosenFurnitureID" field.</summary>
  public const int CurChosenFurnitureIDFieldNumber = 2;
  private uint curChosenFurnitureID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint CurChosenFurnitureID {
    get { return curChosenFurnitureID_; }
    set {
      curChosenFurnitureID_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as FurnitureInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(FurnitureInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (FurnitureIndex != other.FurnitureIndex) return false;
    if (CurChosenFurnitureID != other.CurChosenFurnitureID) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    // Zero fields are left out of the hash, as they are left off the wire, so a message with all
    // defaults hashes to 1.
    if (FurnitureIndex != 0) hash ^= FurnitureIndex.GetHashCode();
    if (CurChosenFurnitureID != 0) hash ^= CurChosenFurnitureID.GetHashCode();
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
    if (FurnitureIndex != 0) {
      // Tag 8 is field 1 with varint wire type (1 << 3 | 0); zero, the default, is not written at
      // all.
      output.WriteRawTag(8);
      output.WriteUInt32(FurnitureIndex);
    }
    if (CurChosenFurnitureID != 0) {
      // Tag 16 is field 2 as a varint (2 << 3 | 0).
      output.WriteRawTag(16);
      output.WriteUInt32(CurChosenFurnitureID);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (FurnitureIndex != 0) {
      // One byte for the tag plus the varint length: 300 takes two bytes, so the field costs 3.
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(FurnitureIndex);
    }
    if (CurChosenFurnitureID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CurChosenFurnitureID);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(FurnitureInfo other) {
    if (other == null) {
      return;
    }
    // Only nonzero values overwrite, so merging cannot reset a field back to zero.
    if (other.FurnitureIndex != 0) {
      FurnitureIndex = other.FurnitureIndex;
    }
    if (other.CurChosenFurnitureID != 0) {
      CurChosenFurnitureID = other.CurChosenFurnitureID;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        // Any other tag is copied into _unknownFields instead of being dropped.
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          FurnitureIndex = input.ReadUInt32();
          break;
        }
        case 16: {
          CurChosenFurnitureID = input.ReadUInt32();
          break;
        }
      }
    }
  }

}
