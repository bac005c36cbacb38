/*
 * Protocol Buffers messages for a player's save data, built on Google.Protobuf. UserData is the
 * root: it holds a JigsawData per owned puzzle, CollectionData entries, IntPair counters and one
 * optional CallCatBackInfo. Each type reads itself through its static Parser and
 * MergeFrom(CodedInputStream), sizes itself with CalculateSize and writes itself with WriteTo.
 * Fields left at zero, false or empty are skipped, and unrecognised tags pass through
 * _unknownFields. JigsawData serialises only packed 32-bit words of placed piece ids, so
 * UserData.AfterConstruction must run after parsing and before any puzzle query. The game's query
 * and edit methods on UserData only change fields in memory.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
/// <summary>
/// Eight uint counters, field numbers 1 to 8, all varints. Each tag is the field number shifted
/// left three bits with wire type 0, so field 5 gets tag 5 &lt;&lt; 3 = 40. Every tag is below 128
/// and takes one byte.
/// </summary>
public sealed class CallCatBackInfo : pb::IMessage<CallCatBackInfo> {
  /// <summary>
  /// The parser's factory makes an empty instance, and MergeFrom(CodedInputStream) then fills it
  /// from the input.
  /// </summary>
  private static readonly pb::MessageParser<CallCatBackInfo> _parser = new pb::MessageParser<CallCatBackInfo>(() => new CallCatBackInfo());
  /// <summary>
  /// Holds fields whose tags MergeFrom does not recognise, so WriteTo can write them back
  /// unchanged. It stays null until the first such field is read or merged in.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<CallCatBackInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Position 7 in the message list of UserDataReflection's file descriptor. ToString's JSON
    // formatting and any reflection over this type go through it.
    get { return global::UserDataReflection.Descriptor.MessageTypes[7]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CallCatBackInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CallCatBackInfo(CallCatBackInfo other) : this() {
    // All eight fields are uints, so the copy shares no state with other. Unknown fields are
    // cloned rather than shared.
    iBellCount_ = other.iBellCount_;
    iUseDiamondTimes_ = other.iUseDiamondTimes_;
    iUseVipTimes_ = other.iUseVipTimes_;
    iUseAdsTimes_ = other.iUseAdsTimes_;
    iBronzeBellCount_ = other.iBronzeBellCount_;
    iSilverBellCount_ = other.iSilverBellCount_;
    iGoldBellCount_ = other.iGoldBellCount_;
    iCurWatchAdsTimes_ = other.iCurWatchAdsTimes_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CallCatBackInfo Clone() {
    // Clone is the IDeepCloneable entry point and defers to the copy constructor.
    return new CallCatBackInfo(this);
  }

  /// <summary>Field number for the "iBellCount" field.</summary>
  public const int IBellCountFieldNumber = 1;
  /// <summary>
  /// Zero is both the default and "not present": WriteTo omits a zero, and reading the result back
  /// gives zero again.
  /// </summary>
  private uint iBellCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint IBellCount {
    get { return iBellCount_; }
    set {
      iBellCount_ = value;
    }
  }

  /// <summary>Field number for the "iUseDiamondTimes" field.</summary>
  public const int IUseDiamondTimesFieldNumber = 2;
  private uint iUseDiamondTimes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint IUseDiamondTimes {
    get { return iUseDiamondTimes_; }
    set {
      iUseDiamondTimes_ = value;
    }
  }

  /// <summary>Field number for the "iUseVipTimes" field.</summary>
  public const int IUseVipTimesFieldNumber = 3;
  private uint iUseVipTimes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint IUseVipTimes {
    get { return iUseVipTimes_; }
    set {
      iUseVipTimes_ = value;
    }
  }

  /// <summary>Field number for the "iUseAdsTimes" field.</summary>
  public const int IUseAdsTimesFieldNumber = 4;
  private uint iUseAdsTimes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint IUseAdsTimes {
    get { return iUseAdsTimes_; }
    set {
      iUseAdsTimes_ = value;
    }
  }

  /// <summary>Field number for the "iBronzeBellCount" field.</summary>
  public const int IBronzeBellCountFieldNumber = 5;
  private uint iBronzeBellCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint IBronzeBellCount {
    get { return iBronzeBellCount_; }
    set {
      iBronzeBellCount_ = value;
    }
  }

  /// <summary>Field number for the "iSilverBellCount" field.</summary>
  public const int ISilverBellCountFieldNumber = 6;
  private uint iSilverBellCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint ISilverBellCount {
    get { return iSilverBellCount_; }
    set {
      iSilverBellCount_ = value;
    }
  }

  /// <summary>Field number for the "iGoldBellCount" field.</summary>
  public const int IGoldBellCountFieldNumber = 7;
  private uint iGoldBellCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint IGoldBellCount {
    get { return iGoldBellCount_; }
    set {
      iGoldBellCount_ = value;
    }
  }

  /// <summary>Field number for the "iCurWatchAdsTimes" field.</summary>
  public const int ICurWatchAdsTimesFieldNumber = 8;
  private uint iCurWatchAdsTimes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint ICurWatchAdsTimes {
    get { return iCurWatchAdsTimes_; }
    set {
      iCurWatchAdsTimes_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    // The as-cast turns an object of any other type into null, and the typed Equals returns false
    // for null.
    return Equals(other as CallCatBackInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(CallCatBackInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Counters are compared in field order. The first mismatch ends the comparison.
    if (IBellCount != other.IBellCount) return false;
    if (IUseDiamondTimes != other.IUseDiamondTimes) return false;
    if (IUseVipTimes != other.IUseVipTimes) return false;
    if (IUseAdsTimes != other.IUseAdsTimes) return false;
    if (IBronzeBellCount != other.IBronzeBellCount) return false;
    if (ISilverBellCount != other.ISilverBellCount) return false;
    if (IGoldBellCount != other.IGoldBellCount) return false;
    if (ICurWatchAdsTimes != other.ICurWatchAdsTimes) return false;
    // Unknown fields take part too. Two objects with equal counters but different unread data are
    // not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // The hash starts at 1, and each non-zero field is XORed in. uint.GetHashCode returns the
    // value itself, so an object with only IBellCount = 3 hashes to 1 ^ 3 = 2, and a default
    // object hashes to 1.
    int hash = 1;
    if (IBellCount != 0) hash ^= IBellCount.GetHashCode();
    if (IUseDiamondTimes != 0) hash ^= IUseDiamondTimes.GetHashCode();
    if (IUseVipTimes != 0) hash ^= IUseVipTimes.GetHashCode();
    if (IUseAdsTimes != 0) hash ^= IUseAdsTimes.GetHashCode();
    if (IBronzeBellCount != 0) hash ^= IBronzeBellCount.GetHashCode();
    if (ISilverBellCount != 0) hash ^= ISilverBellCount.GetHashCode();
    if (IGoldBellCount != 0) hash ^= IGoldBellCount.GetHashCode();
    if (ICurWatchAdsTimes != 0) hash ^= ICurWatchAdsTimes.GetHashCode();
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
    // Tag 8 is field 1 as a varint. A zero counter writes nothing at all.
    if (IBellCount != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(IBellCount);
    }
    if (IUseDiamondTimes != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(IUseDiamondTimes);
    }
    if (IUseVipTimes != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(IUseVipTimes);
    }
    if (IUseAdsTimes != 0) {
      output.WriteRawTag(32);
      output.WriteUInt32(IUseAdsTimes);
    }
    if (IBronzeBellCount != 0) {
      output.WriteRawTag(40);
      output.WriteUInt32(IBronzeBellCount);
    }
    if (ISilverBellCount != 0) {
      output.WriteRawTag(48);
      output.WriteUInt32(ISilverBellCount);
    }
    if (IGoldBellCount != 0) {
      output.WriteRawTag(56);
      output.WriteUInt32(IGoldBellCount);
    }
    if (ICurWatchAdsTimes != 0) {
      output.WriteRawTag(64);
      output.WriteUInt32(ICurWatchAdsTimes);
    }
    // Unknown fields go last, after the known fields in field-number order.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Mirrors WriteTo byte for byte: one tag byte plus the varint length of the value. For
    // example, IBellCount = 300 is the two-byte varint AC 02, so it adds 1 + 2 = 3 bytes.
    int size = 0;
    if (IBellCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IBellCount);
    }
    if (IUseDiamondTimes != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IUseDiamondTimes);
    }
    if (IUseVipTimes != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IUseVipTimes);
    }
    if (IUseAdsTimes != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IUseAdsTimes);
    }
    if (IBronzeBellCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IBronzeBellCount);
    }
    if (ISilverBellCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ISilverBellCount);
    }
    if (IGoldBellCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IGoldBellCount);
    }
    if (ICurWatchAdsTimes != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ICurWatchAdsTimes);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(CallCatBackInfo other) {
    // Merging null is a no-op rather than an error.
    if (other == null) {
      return;
    }
    // Only non-zero values overwrite, so merging cannot reset a counter to zero. Merging
    // {IBellCount 4} into {IBellCount 7, IGoldBellCount 2} gives {4, 2}.
    if (other.IBellCount != 0) {
      IBellCount = other.IBellCount;
    }
    if (other.IUseDiamondTimes != 0) {
      IUseDiamondTimes = other.IUseDiamondTimes;
    }
    if (other.IUseVipTimes != 0) {
      IUseVipTimes = other.IUseVipTimes;
    }
    if (other.IUseAdsTimes != 0) {
      IUseAdsTimes = other.IUseAdsTimes;
    }
    if (other.IBronzeBellCount != 0) {
      IBronzeBellCount = other.IBronzeBellCount;
    }
    if (other.ISilverBellCount != 0) {
      ISilverBellCount = other.ISilverBellCount;
    }
    if (other.IGoldBellCount != 0) {
      IGoldBellCount = other.IGoldBellCount;
    }
    if (other.ICurWatchAdsTimes != 0) {
      ICurWatchAdsTimes = other.ICurWatchAdsTimes;
    }
    // Unknown fields from both sides are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // An unrecognised tag is stored with its value, so data from a newer schema survives a
          // read and write round trip.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          // A later occurrence of the same tag overwrites the earlier value.
          IBellCount = input.ReadUInt32();
          break;
        }
        case 16: {
          IUseDiamondTimes = input.ReadUInt32();
          break;
        }
        case 24: {
          IUseVipTimes = input.ReadUInt32();
          break;
        }
        case 32: {
          IUseAdsTimes = input.ReadUInt32();
          break;
        }
        case 40: {
          IBronzeBellCount = input.ReadUInt32();
          break;
        }
        case 48: {
          ISilverBellCount = input.ReadUInt32();
          break;
        }
        case 56: {
          IGoldBellCount = input.ReadUInt32();
          break;
        }
        case 64: {
          ICurWatchAdsTimes = input.ReadUInt32();
          break;
        }
      }
    }
  }
}

/// <summary>
/// One owned puzzle: its id, the set of placed piece ids, and whether it was finished once. The
/// placed set lives in three forms that are kept in step: AssembledIDListView (plain ids),
/// AssembledIDListData (one bit per id) and AssembledIDList (the bits packed into 32-bit words).
/// ConstructFromView goes from ids to words, and AfterConstruction goes from words back to ids.
/// Only the words are serialised.
/// </summary>
public sealed class JigsawData : pb::IMessage<JigsawData> {
  private static readonly pb::MessageParser<JigsawData> _parser = new pb::MessageParser<JigsawData>(() => new JigsawData());
  /// <summary>
  /// Tag 18 is field 2 with wire type 2, so this codec writes the repeated ints packed: one tag, a
  /// length, then the varints.
  /// </summary>
  private static readonly pb::FieldCodec<int> _repeated_assembledIDList_codec = pb::FieldCodec.ForInt32(18);
  /// <summary>
  /// Placed piece ids in the order they arrived. This list is never serialised; after parsing it is
  /// empty until AfterConstruction fills it.
  /// </summary>
  private scg::List<int> AssembledIDListView = new scg::List<int>();
  /// <summary>
  /// One bit per id from 0 up to the largest id. It is null until the first build and again after
  /// Clear.
  /// </summary>
  private BitArray AssembledIDListData;
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// The packed words are the only form of the placed set that WriteTo, CalculateSize, Equals and
  /// GetHashCode see.
  /// </summary>
  private readonly pbc::RepeatedField<int> assembledIDList_ = new pbc::RepeatedField<int>();

  /// <summary>
  /// Builds a new owned puzzle from a plain id list. The ids are copied into the view, so later
  /// changes to inList do not reach this object. An empty list leaves the words empty.
  /// </summary>
  public JigsawData(int id,scg::List<int> inList)
  {
    IJigsawID = id;
    HasDoneOnce = false;
    if(inList.Count > 0)
    {
      AssembledIDListView.AddRange(inList);
      // The words must be built here, or a puzzle added this way would be saved with no placed
      // pieces.
      ConstructFromView();
    }
  }

  /// <summary>
  /// Rebuilds the BitArray and AssembledIDList from the view. Bit i lands in word i / 32 at bit i %
  /// 32. For example, ids {0, 3, 33} give bitCount 34 and two words: 9 (bits 0 and 3) and 2 (bit 1 of
  /// the second word).
  /// </summary>
  private void ConstructFromView()
  {
    Debug.Log("ConstructFromView");
    try
    {
      // GetMaxAssembledID returns -1 for an empty view, so bitCount is then 0 and nothing is
      // rebuilt.
      var bitCount = GetMaxAssembledID() + 1;
      if(bitCount > 0)
      {
        AssembledIDListData = new BitArray(bitCount);
        foreach(var assembledId in AssembledIDListView)
        {
          // A duplicate id sets the same bit twice, so duplicates in the view do not change the
          // packed result.
          AssembledIDListData[assembledId] = true;
        }
        // Rounds up to whole 32-bit words: bitCount 32 gives 1 word, and 33 gives 2.
        int wordCount = Mathf.CeilToInt(bitCount/32f);
        int[] words = new int[wordCount];
        // BitArray.CopyTo into an int array packs 32 bits per element, low bit first. A word whose
        // bit 31 is set therefore becomes a negative int.
        AssembledIDListData.CopyTo(words,0);
        // The words are replaced rather than appended, so no stale words from an earlier build
        // remain.
        AssembledIDList.Clear();
        AssembledIDList.AddRange(words);
      }
    }
    catch(System.Exception e)
    {
      // The exception is logged and not rethrown, so callers carry on as if the rebuild had run.
      Debug.Log(" ConstructFromView Exception " + e.Message);
    }

    Debug.Log("ConstructFromView End");
  }

  private int GetMaxAssembledID()
  {
    // Starting at -1 makes an empty view yield -1. For example, the view {5, 2, 9} yields 9, so
    // ConstructFromView allocates 10 bits.
    int maxId = -1;
    foreach(var assembledId in AssembledIDListView)
    {
      if(assembledId > maxId)
      {
        maxId = assembledId;
      }
    }
    return maxId;
  }


  /// <summary>
  /// The inverse of ConstructFromView, run after parsing has filled only the words. For example,
  /// the words {9, 2} give a 64-bit array with bits 0, 3 and 33 set, so the view becomes {0, 3,
  /// 33}. Ids are appended to the view, so this runs once per parsed object, while the view is
  /// still empty.
  /// </summary>
  public void AfterConstruction()
  {
    if(AssembledIDList.Count > 0)
    {
      // The BitArray int constructor takes 32 bits per word, so Length is 32 times the word count.
      // Zero bits above the largest id are simply skipped.
      AssembledIDListData = new BitArray(AssembledIDList.ToArray());
      for (int i = 0; i < AssembledIDListData.Length; i++) 
      {
        if(AssembledIDListData[i])
        {
          AssembledIDListView.Add(i);
        }
      }
    } 
  }
  /// <summary>
  /// Adopts target's state only when target holds at least one id missing from this view. A target
  /// whose ids are all present leaves this object unchanged and returns false. After adoption this
  /// object has its own copy of the view list.
  /// </summary>
  public bool OverrideByTarget(JigsawData target)
  {
    // IndexOf scans the whole view for each of target's ids, so the cost grows with the product of
    // the two list sizes.
    foreach(var assembledId in target.AssembledIDListView)
    {
      if(AssembledIDListView.IndexOf(assembledId) < 0)
      {
        // Adoption replaces this object's set rather than merging with it. For example, this {1,
        // 2} and target {2, 3} give {2, 3}, and id 1 is gone.
        AssembledIDList.Clear();
        AssembledIDList.AddRange(target.AssembledIDList);
        // The BitArray reference is assigned, so both objects hold the same BitArray instance
        // until one of them rebuilds its own.
        AssembledIDListData = target.AssembledIDListData;
        AssembledIDListView = new scg::List<int>(target.AssembledIDListView);
        return true;
      }
    }
    return false;
  }

  public scg::List<int> GetTargetMeshIDAssembledList()
  {
    // This is the live view, not a copy. Changing it does not update the packed words, which only
    // ConstructFromView rebuilds.
    return AssembledIDListView;
  }

  public bool UpdateJigsawData(scg::List<int> assembledIDList)
  {
    // When GameUtil.UnorderedEqual reports the incoming list equal to the view, nothing changes
    // and false tells the caller there is nothing to save.
    if(GameUtil.UnorderedEqual(assembledIDList, AssembledIDListView))
    {
      return false;
    }
    // Otherwise the ids are unioned in. For example, view {1, 2} with input {2, 3} becomes {1, 2,
    // 3}.
    AssembledIDListView.AddRange(assembledIDList);
    // Distinct removes the duplicates that the AddRange above may add.
    AssembledIDListView = AssembledIDListView.Distinct().ToList();
    // The words are rebuilt after the view changes, so the serialised form matches the new set.
    ConstructFromView();
    return true;
  }
  /// <summary>
  /// Empties all three forms of the placed set but keeps IJigsawID and HasDoneOnce. With no words,
  /// WriteTo then writes nothing for field 2.
  /// </summary>
  public void Clear()
  {
    AssembledIDList.Clear();
    AssembledIDListData = null;
    AssembledIDListView.Clear();
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<JigsawData> Parser { get { return _parser; } }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Position 0 in the message list of UserDataReflection's file descriptor.
    get { return global::UserDataReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public JigsawData() {
  }

  /// <summary>
  /// Copies only the serialised fields: the id, the words and the flag. The copy's view is empty
  /// and its BitArray is null until AfterConstruction runs on it.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public JigsawData(JigsawData other) : this() {
    iJigsawID_ = other.iJigsawID_;
    // RepeatedField.Clone gives the copy its own word list.
    assembledIDList_ = other.assembledIDList_.Clone();
    hasDoneOnce_ = other.hasDoneOnce_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public JigsawData Clone() {
    return new JigsawData(this);
  }

  /// <summary>Field number for the "iJigsawID" field.</summary>
  public const int IJigsawIDFieldNumber = 1;
  /// <summary>
  /// Written as an int32 varint under tag 8. A zero id is omitted from the output.
  /// </summary>
  private int iJigsawID_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int IJigsawID {
    get { return iJigsawID_; }
    set {
      iJigsawID_ = value;
    }
  }

  /// <summary>Field number for the "AssembledIDList" field.</summary>
  public const int AssembledIDListFieldNumber = 2;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<int> AssembledIDList {
    // There is no setter: the list object is fixed for the lifetime of the instance, and callers
    // change its contents in place.
    get { return assembledIDList_; }
  }

  /// <summary>Field number for the "HasDoneOnce" field.</summary>
  public const int HasDoneOnceFieldNumber = 3;
  private bool hasDoneOnce_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool HasDoneOnce {
    get { return hasDoneOnce_; }
    set {
      hasDoneOnce_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as JigsawData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(JigsawData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (IJigsawID != other.IJigsawID) return false;
    // Lists compare element by element in order, so only the packed words decide equality. The
    // view and BitArray do not.
    if(!assembledIDList_.Equals(other.assembledIDList_)) return false;
    if (HasDoneOnce != other.HasDoneOnce) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (IJigsawID != 0) hash ^= IJigsawID.GetHashCode();
    // The list hash is XORed in even when the list is empty.
    hash ^= assembledIDList_.GetHashCode();
    if (HasDoneOnce != false) hash ^= HasDoneOnce.GetHashCode();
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
      output.WriteInt32(IJigsawID);
    }
    // Nothing is written when the word list is empty. Otherwise one packed field 2 holds all the
    // words.
    assembledIDList_.WriteTo(output, _repeated_assembledIDList_codec);
    if (HasDoneOnce != false) {
      output.WriteRawTag(24);
      output.WriteBool(HasDoneOnce);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (IJigsawID != 0) {
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(IJigsawID);
    }
    size += assembledIDList_.CalculateSize(_repeated_assembledIDList_codec);
    if (HasDoneOnce != false) {
      // A bool costs one tag byte plus one value byte.
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(JigsawData other) {
    if (other == null) {
      return;
    }
    if (other.IJigsawID != 0) {
      IJigsawID = other.IJigsawID;
    }
    // Words are appended, not ORed bit by bit. Merging {2} into {9} gives the words {9, 2}, which
    // read as ids 0, 3 and 33.
    assembledIDList_.Add(other.assembledIDList_);
    if (other.HasDoneOnce != false) {
      HasDoneOnce = other.HasDoneOnce;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          IJigsawID = input.ReadInt32();
          break;
        }
        // Tag 16 is the unpacked varint form of field 2 and tag 18 the packed form. Both encodings
        // are accepted, though this class writes only the packed one.
        case 16:
        case 18: {
          assembledIDList_.AddEntriesFrom(input, _repeated_assembledIDList_codec);
          break;
        }
        case 24: {
          HasDoneOnce = input.ReadBool();
          break;
        }
      }
    }
  }
}

/// <summary>
/// A collected theme: its id, whether it has been viewed, and when it was collected, as fields 1 to
/// 3 with one-byte tags.
/// </summary>
public sealed class CollectionData : pb::IMessage<CollectionData> {
  private static readonly pb::MessageParser<CollectionData> _parser = new pb::MessageParser<CollectionData>(() => new CollectionData());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<CollectionData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Position 2 in the message list of UserDataReflection's file descriptor.
    get { return global::UserDataReflection.Descriptor.MessageTypes[2]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CollectionData() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CollectionData(CollectionData other) : this() {
    // All three fields are value types, so the copy is independent of other. Unknown fields are
    // cloned.
    iThemeId_ = other.iThemeId_;
    bViewed_ = other.bViewed_;
    iCollectedTime_ = other.iCollectedTime_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CollectionData Clone() {
    return new CollectionData(this);
  }

  /// <summary>Field number for the "iThemeId" field.</summary>
  public const int IThemeIdFieldNumber = 1;
  /// <summary>
  /// Written as a uint32 varint under tag 8 and omitted when zero.
  /// </summary>
  private uint iThemeId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint IThemeId {
    get { return iThemeId_; }
    set {
      iThemeId_ = value;
    }
  }

  /// <summary>Field number for the "bViewed" field.</summary>
  public const int BViewedFieldNumber = 2;
  /// <summary>
  /// Written under tag 16 only when true, so false and absent read back the same.
  /// </summary>
  private bool bViewed_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool BViewed {
    get { return bViewed_; }
    set {
      bViewed_ = value;
    }
  }

  /// <summary>Field number for the "iCollectedTime" field.</summary>
  public const int ICollectedTimeFieldNumber = 3;
  private uint iCollectedTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint ICollectedTime {
    get { return iCollectedTime_; }
    set {
      iCollectedTime_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as CollectionData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(CollectionData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Every field must match, unknown fields included.
    if (IThemeId != other.IThemeId) return false;
    if (BViewed != other.BViewed) return false;
    if (ICollectedTime != other.ICollectedTime) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (IThemeId != 0) hash ^= IThemeId.GetHashCode();
    // true.GetHashCode() is 1, so an object with only BViewed set hashes to 1 ^ 1 = 0.
    if (BViewed != false) hash ^= BViewed.GetHashCode();
    if (ICollectedTime != 0) hash ^= ICollectedTime.GetHashCode();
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
    if (IThemeId != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(IThemeId);
    }
    if (BViewed != false) {
      output.WriteRawTag(16);
      output.WriteBool(BViewed);
    }
    if (ICollectedTime != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(ICollectedTime);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (IThemeId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IThemeId);
    }
    if (BViewed != false) {
      // One tag byte plus one byte for the bool.
      size += 1 + 1;
    }
    if (ICollectedTime != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ICollectedTime);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(CollectionData other) {
    if (other == null) {
      return;
    }
    if (other.IThemeId != 0) {
      IThemeId = other.IThemeId;
    }
    // Merging can set BViewed to true but never back to false.
    if (other.BViewed != false) {
      BViewed = other.BViewed;
    }
    if (other.ICollectedTime != 0) {
      ICollectedTime = other.ICollectedTime;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          IThemeId = input.ReadUInt32();
          break;
        }
        case 16: {
          // ReadBool treats any non-zero varint as true.
          BViewed = input.ReadBool();
          break;
        }
        case 24: {
          ICollectedTime = input.ReadUInt32();
          break;
        }
      }
    }
  }
}

/// <summary>
/// The player's saved data, message 1 of UserData.proto, with the rules PlayerData calls on it.
/// The methods only change the fields; PlayerData saves and tells the server.
/// </summary>
public sealed class UserData : pb::IMessage<UserData> {
  /// <summary>Seconds a game request may take before it is given up.</summary>
  public const int DefaultTimeout = 10;
  // Reward item ids of the shop, slot and cat tables. The bells run gold, silver, bronze, so
  // PlayerData tells a bell by GoldBellID <= id <= BronzeBellID.
  public const int DiamondID = 1;
  public const int SpiritID = 2;
  public const int VIPID = 3;
  public const int GoldBellID = 11;
  public const int BronzeBellID = 13;
  // Cat tutorial steps, stored in IsFinishCatTutorial as the last step done.
  private const int CatFirstStep = 1;
  private const int CatFeedStep = 2;
  private const int CatAllSteps = 3;

  /// <summary>
  /// First-run setup when no save file exists: the starting spirits.
  /// </summary>
  public void InitData()
  {
    // Only SpiritCount is set here. The config int is cast to uint, and every other field keeps
    // its default.
    SpiritCount = (uint)GetInitSpriteCount();
  }

  /// <summary>
  /// Rebuilds each puzzle's id list from its packed words after parsing.
  /// </summary>
  public void AfterConstruction()
  {
    // Must run once after parsing and before any puzzle query, because parsing fills only each
    // puzzle's packed words. A second call would append every id to the views again.
    foreach (JigsawData item in OwnedJigsaw)
    {
      item.AfterConstruction();
    }
  }

  public void AddOwnedGroup(int groupId)
  {
    // The Contains check keeps ids added through this method free of duplicates.
    if (!OwnedJigsawGroup.Contains(groupId))
    {
      OwnedJigsawGroup.Add(groupId);
    }
  }

  public bool HasOwnedGroup(int groupId)
  {
    return OwnedJigsawGroup.Contains(groupId);
  }

  /// <summary>
  /// A new id is added as an owned puzzle; a known one merges the ids in. True when anything
  /// changed, which PlayerData takes as the cue to tell the server and save.
  /// </summary>
  public bool UpdateUserOwnedJigsaw(int id, scg::List<int> assembledIDList)
  {
    // A linear lookup by id decides between adding a new puzzle and merging ids into the one
    // found.
    JigsawData item = GetJigsawDataByID(id);
    if (item == null)
    {
      // A new puzzle always reports a change, even when the id list is empty.
      OwnedJigsaw.Add(new JigsawData(id, assembledIDList));
      return true;
    }
    // For a known puzzle, the result comes from JigsawData.UpdateJigsawData: false when its
    // equality check matches, true otherwise.
    return item.UpdateJigsawData(assembledIDList);
  }

  /// <summary>
  /// Null when the puzzle is not owned.
  /// </summary>
  public JigsawData GetJigsawDataByID(int id)
  {
    // A linear scan that returns the first entry with the id, so an id held twice finds the
    // earlier entry.
    foreach (JigsawData item in OwnedJigsaw)
    {
      if (item.IJigsawID == id)
      {
        return item;
      }
    }
    return null;
  }

  /// <summary>
  /// Drops a puzzle's placed pieces; it stays owned and keeps HasDoneOnce. False when there was
  /// nothing to drop.
  /// </summary>
  public bool CleanAssembledIDListByID(int id)
  {
    JigsawData item = GetJigsawDataByID(id);
    // There is nothing to drop when the puzzle is not owned or its view is empty. The view check
    // needs AfterConstruction to have run after loading.
    if (item == null || item.GetTargetMeshIDAssembledList().Count == 0)
    {
      return false;
    }
    item.Clear();
    return true;
  }

  public void AddHeartCount(int count)
  {
    // The sum is worked out as an int and then cast to uint without clamping, so callers keep it
    // non-negative. For example, 5 + (-2) stores 3.
    HeartCount = (uint)(GetHeartCount() + count);
  }

  public void ResetHeartCount(int count)
  {
    // Overwrites the count directly, regardless of the previous value.
    HeartCount = (uint)count;
  }

  public int GetHeartCount()
  {
    return (int)HeartCount;
  }

  /// <summary>
  /// A negative count spends; PlayerData.CostSpirite checks the balance first.
  /// </summary>
  public void AddSpiritCount(int count)
  {
    // The same unclamped int-to-uint step as AddHeartCount. For example, 10 + (-4) stores 6.
    SpiritCount = (uint)(GetSpiritCount() + count);
  }

  /// <summary>
  /// The designers' starting spirit count (cat table, "initSprite").
  /// </summary>
  public int GetInitSpriteCount()
  {
    return LuaFramework.DataManager.GetCatConfig<int>("initSprite");
  }

  public int GetSpiritCount()
  {
    return (int)SpiritCount;
  }

  public void SetJigsawHasDone(int id)
  {
    // A puzzle that is not owned is ignored without an error.
    JigsawData item = GetJigsawDataByID(id);
    if (item != null)
    {
      item.HasDoneOnce = true;
    }
  }

  public void AddWatchAdsCount(int id)
  {
    // Counts how many times each ad id has been watched. The first call for an id creates its pair
    // with value 1.
    AddPairCount(WatchAdsInfo, id);
  }

  public int GetWatchAdsCount(int id)
  {
    return GetPairCount(WatchAdsInfo, id);
  }

  public void AddPurchaseSpriteCount(int id)
  {
    AddPairCount(PurchaseSpriteInfo, id);
  }

  /// <summary>
  /// The daily reset: every item's purchase count goes back to zero.
  /// </summary>
  public void ResetPurchaseSpriteCount()
  {
    // With the list empty, GetPurchaseSpriteCount returns 0 for every id until the next purchase.
    PurchaseSpriteInfo.Clear();
  }

  public int GetPurchaseSpriteCount(int id)
  {
    return GetPairCount(PurchaseSpriteInfo, id);
  }

  /// <summary>
  /// Counts per id kept as key/value pairs; a missing key counts zero.
  /// </summary>
  private static int GetPairCount(pbc::RepeatedField<IntPair> list, int key)
  {
    // Returns the first pair with a matching key, so any later duplicate keys are never read.
    foreach (IntPair item in list)
    {
      if (item.Key == key)
      {
        return item.Value;
      }
    }
    return 0;
  }

  private static void AddPairCount(pbc::RepeatedField<IntPair> list, int key)
  {
    foreach (IntPair item in list)
    {
      if (item.Key == key)
      {
        // IntPair is a class, so incrementing the found item changes the entry held in the list
        // itself.
        ++item.Value;
        return;
      }
    }
    // A missing key starts at 1. For example, {} becomes {7:1} after one call for id 7, and {7:2}
    // after a second.
    list.Add(new IntPair { Key = key, Value = 1 });
  }

  public bool HasArtBookPiece(int artBookID)
  {
    // True only for a positive count, so an entry whose count has fallen to zero or below reads as
    // no pieces.
    return GetOwnedArtBookPieceCount(artBookID) > 0;
  }

  public int GetDiamondCount()
  {
    return (int)DiamondCount;
  }

  public void AddDiamondCount(uint count)
  {
    // A plain uint addition with no upper bound check.
    DiamondCount += count;
  }

  /// <summary>
  /// Spending more than the balance leaves zero.
  /// </summary>
  public void ConsumeDiamond(uint count)
  {
    // For example, with 5 diamonds, consuming 3 leaves 2 and consuming 8 leaves 0. The comparison
    // comes first so the uint subtraction never runs below zero.
    DiamondCount = count > DiamondCount ? 0 : DiamondCount - count;
  }

  /// <summary>
  /// Pieces of a puzzle not yet owned, gathered towards its unlock. A new entry starts unpreviewed.
  /// </summary>
  public void AddOwnedArtBookPiece(int artBookID, int addCount)
  {
    PieceInfo item = GetPieceInfo(artBookID);
    if (item == null)
    {
      // A new entry starts with ICount 0, so the addition below gives it exactly addCount. For
      // example, adding 3 and then 2 leaves 5.
      item = new PieceInfo { IJigsawID = artBookID };
      OwnedJigsawPieces.Add(item);
    }
    item.ICount += addCount;
  }

  /// <summary>
  /// Uses up all of a puzzle's pieces, preview flag included.
  /// </summary>
  public void ConsumeOwnedArtBookPiece(int artBookID)
  {
    PieceInfo item = GetPieceInfo(artBookID);
    if (item != null)
    {
      // Removing the entry also drops its BPreview. A later AddOwnedArtBookPiece starts again from
      // zero, unpreviewed.
      OwnedJigsawPieces.Remove(item);
    }
  }

  public int GetOwnedArtBookPieceCount(int artBookID)
  {
    PieceInfo item = GetPieceInfo(artBookID);
    // A puzzle with no entry counts zero pieces.
    return item == null ? 0 : item.ICount;
  }

  private PieceInfo GetPieceInfo(int artBookID)
  {
    foreach (PieceInfo item in OwnedJigsawPieces)
    {
      if (item.IJigsawID == artBookID)
      {
        return item;
      }
    }
    return null;
  }

  public bool HasJigsawByID(int id)
  {
    return GetJigsawDataByID(id) != null;
  }

  public bool GetOwnedArtBookPiecePreview(int artBookID)
  {
    PieceInfo item = GetPieceInfo(artBookID);
    // With no entry the flag reads false.
    return item != null && item.BPreview;
  }

  /// <summary>
  /// True only when owned pieces exist and the flag changed; PlayerData then tells the server.
  /// </summary>
  public bool SetOwnedArtBookPiecePreview(int artBookID, bool bPreview)
  {
    PieceInfo item = GetPieceInfo(artBookID);
    // Without an entry the flag cannot be stored, and an unchanged flag needs no update, so both
    // cases return false.
    if (item == null || item.BPreview == bPreview)
    {
      return false;
    }
    item.BPreview = bPreview;
    return true;
  }

  public void SetUsedFirstCharge(bool bUsed)
  {
    BUsedFirstCharge = bUsed;
  }

  public bool GetUsedFirstCharge()
  {
    return BUsedFirstCharge;
  }

  public bool HasFinishTutorial()
  {
    // Any non-zero value counts as finished. SetFinishTutorial stores 1.
    return IsFinishTutorial != 0;
  }

  public void SetFinishTutorial()
  {
    IsFinishTutorial = 1;
  }

  public bool HasFinishAllCatTutorial()
  {
    // The three checks are thresholds on one stored step. With IsFinishCatTutorial at 2, the
    // first-visit and feeding checks pass and the all-steps check fails.
    return IsFinishCatTutorial >= CatAllSteps;
  }

  public bool HasFinishFeedCatTutorial()
  {
    return IsFinishCatTutorial >= CatFeedStep;
  }

  public bool HasFinishCatFirstTutorial()
  {
    return IsFinishCatTutorial >= CatFirstStep;
  }

  /// <summary>
  /// value is the cat tutorial step just done: 1 first visit, 2 feeding, 3 all.
  /// </summary>
  public void SetFinishCatTutorial(int value)
  {
    // The value overwrites rather than keeps a maximum, so storing 1 after 3 moves progress back
    // to step 1.
    IsFinishCatTutorial = (uint)value;
  }

  /// <summary>
  /// Groups whose new-book pop-up has been shown.
  /// </summary>
  public void AddPopedGroup(int groupID)
  {
    if (!HasPopedGroup(groupID))
    {
      // The HasPopedGroup check keeps ids added here free of duplicates.
      PopedJigsawGroup.Add(groupID);
    }
  }

  public bool HasPopedGroup(int groupID)
  {
    return PopedJigsawGroup.Contains(groupID);
  }

  public void RemovePopedGroup(int groupID)
  {
    // Removes the first occurrence and does nothing when the id is absent.
    PopedJigsawGroup.Remove(groupID);
  }

  /// <summary>
  /// A copy, so the caller cannot change the stored list.
  /// </summary>
  public scg::List<int> GetPopedGroup()
  {
    return new scg::List<int>(PopedJigsawGroup);
  }

  /// <summary>
  /// At login: drops popped groups the player no longer owns.
  /// </summary>
  public void UpdatePopedGroup()
  {
    // ToList reads the whole filtered sequence before Clear runs; the lazy Where would otherwise
    // enumerate a list that is being emptied. Order is kept: popped {4, 7, 9} with owned {4, 9}
    // gives {4, 9}.
    scg::List<int> owned = PopedJigsawGroup.Where(HasOwnedGroup).ToList();
    PopedJigsawGroup.Clear();
    PopedJigsawGroup.AddRange(owned);
  }

  public int GetOwnedJigsawCount()
  {
    // Counts JigsawData entries, not groups or pieces.
    return OwnedJigsaw.Count;
  }

  /// <summary>
  /// Login bonus: the day to claim next (0 until first set up) and the day claimed last.
  /// </summary>
  public int GetNextClaimIndex()
  {
    return (int)LbNextClaimIndex;
  }

  public int GetLastClaimIndex()
  {
    return (int)LbLastClaimIndex;
  }

  /// <summary>
  /// Moves on one day: the next index becomes the last claimed one. From zero this gives next 1,
  /// last 0, the first setup.
  /// </summary>
  public void UpdateLoginBonusIndexData()
  {
    // The copy must come before the increment; in the other order both indexes would end up equal.
    // For example, next 4 and last 3 become next 5 and last 4.
    LbLastClaimIndex = LbNextClaimIndex;
    LbNextClaimIndex++;
  }

  /// <summary>
  /// The next login bonus waits for the next UTC midnight.
  /// </summary>
  public void UpdateNextClaimTime()
  {
    // The GameUtil result is cast to ulong before it is stored.
    LbNextClaimTime = (ulong)GameUtil.GetNextDayUtcTime();
  }

  public double GetNextClaimTime()
  {
    // The ulong field is widened to double for callers.
    return LbNextClaimTime;
  }

  /// <summary>
  /// The VIP chest opens once a day, from the next UTC midnight.
  /// </summary>
  public void UpdateNextVIPChestClaimTime()
  {
    // Shares the day boundary from GameUtil.GetNextDayUtcTime with the login bonus.
    VipBoxNextClaimTime = (ulong)GameUtil.GetNextDayUtcTime();
  }

  public double GetNextVIPChestClaimTime()
  {
    return VipBoxNextClaimTime;
  }

  public void SetCurStarChestBoxID(int id)
  {
    // Stored as uint, so the id is cast on the way in and back to int in the getter.
    CurStarChestBoxID = (uint)id;
  }

  public int GetCurStarChestBoxID()
  {
    return (int)CurStarChestBoxID;
  }

  public bool HasFurniture(int id)
  {
    return OwnedFurnitureList.Contains(id);
  }

  public void AddFurniture(int id)
  {
    // The HasFurniture check keeps ids added here free of duplicates.
    if (!HasFurniture(id))
    {
      OwnedFurnitureList.Add(id);
    }
  }

  /// <summary>
  /// Furniture slots: each index holds the furniture chosen for it.
  /// </summary>
  public bool HasOwnedThisFurnitureInfoByIndex(int index)
  {
    return GetFurnitureInfo(index) != null;
  }

  /// <summary>
  /// 0 when nothing was chosen for the slot.
  /// </summary>
  public int GetCurFurnitureIDByIndex(int index)
  {
    FurnitureInfo item = GetFurnitureInfo(index);
    // The uint id is cast back to int for callers.
    return item == null ? 0 : (int)item.CurChosenFurnitureID;
  }

  public void UpdateFurnitureInfo(int index, int furnitureID)
  {
    FurnitureInfo item = GetFurnitureInfo(index);
    if (item == null)
    {
      // The first choice for a slot creates its entry. Later choices overwrite
      // CurChosenFurnitureID in place.
      item = new FurnitureInfo { FurnitureIndex = (uint)index };
      FurnitureInfoList.Add(item);
    }
    item.CurChosenFurnitureID = (uint)furnitureID;
  }

  private FurnitureInfo GetFurnitureInfo(int index)
  {
    foreach (FurnitureInfo item in FurnitureInfoList)
    {
      // The uint field and int index are compared as long values, so a negative index never
      // matches.
      if (item.FurnitureIndex == index)
      {
        return item;
      }
    }
    return null;
  }

  // Generated part: the 39 fields of UserData.proto's UserData, numbered as in UserDataReflection.
  private static readonly pb::MessageParser<UserData> _parser = new pb::MessageParser<UserData>(() => new UserData());
  private pb::UnknownFieldSet _unknownFields;
  public static pb::MessageParser<UserData> Parser { get { return _parser; } }
  public static pbr::MessageDescriptor Descriptor {
    // Position 1 in the message list of UserDataReflection's file descriptor.
    get { return global::UserDataReflection.Descriptor.MessageTypes[1]; }
  }
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public UserData() {
  }

  /// <summary>
  /// Repeated fields get new lists through Clone, and set sub-messages are cloned while null ones
  /// stay null. Strings are immutable, so sharing them is harmless.
  /// </summary>
  public UserData(UserData other) : this() {
    name_ = other.name_;
    userId_ = other.userId_;
    ownedJigsaw_ = other.ownedJigsaw_.Clone();
    heartCount_ = other.heartCount_;
    collectionData_ = other.collectionData_.Clone();
    ownedJigsawGroup_ = other.ownedJigsawGroup_.Clone();
    ownedJigsawPieces_ = other.ownedJigsawPieces_.Clone();
    catAttendance_ = other.catAttendance_;
    currentCatFood_ = other.currentCatFood_;
    catGoHomeTime_ = other.catGoHomeTime_;
    piecesPools_ = other.piecesPools_.Clone();
    diamondCount_ = other.diamondCount_;
    spiritCount_ = other.spiritCount_;
    playerSpiritInfo_ = other.playerSpiritInfo_ != null ? other.playerSpiritInfo_.Clone() : null;
    watchAdsInfo_ = other.watchAdsInfo_.Clone();
    purchaseSpriteInfo_ = other.purchaseSpriteInfo_.Clone();
    dailyRefreshTime_ = other.dailyRefreshTime_;
    vip1ExpireTime_ = other.vip1ExpireTime_;
    vip2ExpireTime_ = other.vip2ExpireTime_;
    vip3ExpireTime_ = other.vip3ExpireTime_;
    firstBuyIds_ = other.firstBuyIds_.Clone();
    isAdmin_ = other.isAdmin_;
    isFinishTutorial_ = other.isFinishTutorial_;
    buyJigsawList_ = other.buyJigsawList_.Clone();
    isFinishCatTutorial_ = other.isFinishCatTutorial_;
    lastClaimCatTime_ = other.lastClaimCatTime_;
    lbNextClaimIndex_ = other.lbNextClaimIndex_;
    lbNextClaimTime_ = other.lbNextClaimTime_;
    token_ = other.token_;
    msgKey_ = other.msgKey_;
    lbLastClaimIndex_ = other.lbLastClaimIndex_;
    pCallCatBackInfo_ = other.pCallCatBackInfo_ != null ? other.pCallCatBackInfo_.Clone() : null;
    feedFoodCounts_ = other.feedFoodCounts_.Clone();
    ownedFurnitureList_ = other.ownedFurnitureList_.Clone();
    furnitureInfoList_ = other.furnitureInfoList_.Clone();
    curStarChestBoxID_ = other.curStarChestBoxID_;
    bUsedFirstCharge_ = other.bUsedFirstCharge_;
    vipBoxNextClaimTime_ = other.vipBoxNextClaimTime_;
    popedJigsawGroup_ = other.popedJigsawGroup_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  public UserData Clone() {
    return new UserData(this);
  }

  private string name_ = "";
  /// <summary>
  /// Strings start empty and cannot be null: ProtoPreconditions.CheckNotNull throws
  /// ArgumentNullException when null is assigned.
  /// </summary>
  public string Name { get { return name_; } set { name_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
  private string userId_ = "";
  public string UserId { get { return userId_; } set { userId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
  /// <summary>
  /// Tag 26 is field 3 with wire type 2. Each JigsawData is written as its own length-prefixed
  /// sub-message under that tag.
  /// </summary>
  private static readonly pb::FieldCodec<global::JigsawData> _repeated_ownedJigsaw_codec = pb::FieldCodec.ForMessage(26, global::JigsawData.Parser);
  private readonly pbc::RepeatedField<global::JigsawData> ownedJigsaw_ = new pbc::RepeatedField<global::JigsawData>();
  public pbc::RepeatedField<global::JigsawData> OwnedJigsaw { get { return ownedJigsaw_; } }
  private uint heartCount_;
  public uint HeartCount { get { return heartCount_; } set { heartCount_ = value; } }
  private static readonly pb::FieldCodec<global::CollectionData> _repeated_collectionData_codec = pb::FieldCodec.ForMessage(42, global::CollectionData.Parser);
  private readonly pbc::RepeatedField<global::CollectionData> collectionData_ = new pbc::RepeatedField<global::CollectionData>();
  public pbc::RepeatedField<global::CollectionData> CollectionData { get { return collectionData_; } }
  /// <summary>
  /// Tag 50 is field 6 with wire type 2, so the group ids are written packed.
  /// </summary>
  private static readonly pb::FieldCodec<int> _repeated_ownedJigsawGroup_codec = pb::FieldCodec.ForInt32(50);
  private readonly pbc::RepeatedField<int> ownedJigsawGroup_ = new pbc::RepeatedField<int>();
  public pbc::RepeatedField<int> OwnedJigsawGroup { get { return ownedJigsawGroup_; } }
  private static readonly pb::FieldCodec<global::PieceInfo> _repeated_ownedJigsawPieces_codec = pb::FieldCodec.ForMessage(58, global::PieceInfo.Parser);
  private readonly pbc::RepeatedField<global::PieceInfo> ownedJigsawPieces_ = new pbc::RepeatedField<global::PieceInfo>();
  public pbc::RepeatedField<global::PieceInfo> OwnedJigsawPieces { get { return ownedJigsawPieces_; } }
  private uint catAttendance_;
  public uint CatAttendance { get { return catAttendance_; } set { catAttendance_ = value; } }
  private uint currentCatFood_;
  public uint CurrentCatFood { get { return currentCatFood_; } set { currentCatFood_ = value; } }
  private uint catGoHomeTime_;
  public uint CatGoHomeTime { get { return catGoHomeTime_; } set { catGoHomeTime_ = value; } }
  private static readonly pb::FieldCodec<global::PoolInfo> _repeated_piecesPools_codec = pb::FieldCodec.ForMessage(90, global::PoolInfo.Parser);
  private readonly pbc::RepeatedField<global::PoolInfo> piecesPools_ = new pbc::RepeatedField<global::PoolInfo>();
  public pbc::RepeatedField<global::PoolInfo> PiecesPools { get { return piecesPools_; } }
  private uint diamondCount_;
  public uint DiamondCount { get { return diamondCount_; } set { diamondCount_ = value; } }
  private uint spiritCount_;
  public uint SpiritCount { get { return spiritCount_; } set { spiritCount_ = value; } }
  /// <summary>
  /// An optional sub-message. Null means absent, and nothing is written for it.
  /// </summary>
  private global::SpiritInfo playerSpiritInfo_;
  public global::SpiritInfo PlayerSpiritInfo { get { return playerSpiritInfo_; } set { playerSpiritInfo_ = value; } }
  /// <summary>
  /// Tag 122 is field 15 with wire type 2, the last field with a one-byte tag. The next list, at
  /// tag 130, is field 16.
  /// </summary>
  private static readonly pb::FieldCodec<global::IntPair> _repeated_watchAdsInfo_codec = pb::FieldCodec.ForMessage(122, global::IntPair.Parser);
  private readonly pbc::RepeatedField<global::IntPair> watchAdsInfo_ = new pbc::RepeatedField<global::IntPair>();
  public pbc::RepeatedField<global::IntPair> WatchAdsInfo { get { return watchAdsInfo_; } }
  private static readonly pb::FieldCodec<global::IntPair> _repeated_purchaseSpriteInfo_codec = pb::FieldCodec.ForMessage(130, global::IntPair.Parser);
  private readonly pbc::RepeatedField<global::IntPair> purchaseSpriteInfo_ = new pbc::RepeatedField<global::IntPair>();
  public pbc::RepeatedField<global::IntPair> PurchaseSpriteInfo { get { return purchaseSpriteInfo_; } }
  private uint dailyRefreshTime_;
  public uint DailyRefreshTime { get { return dailyRefreshTime_; } set { dailyRefreshTime_ = value; } }
  private uint vip1ExpireTime_;
  public uint Vip1ExpireTime { get { return vip1ExpireTime_; } set { vip1ExpireTime_ = value; } }
  private uint vip2ExpireTime_;
  public uint Vip2ExpireTime { get { return vip2ExpireTime_; } set { vip2ExpireTime_ = value; } }
  private uint vip3ExpireTime_;
  public uint Vip3ExpireTime { get { return vip3ExpireTime_; } set { vip3ExpireTime_ = value; } }
  private static readonly pb::FieldCodec<int> _repeated_firstBuyIds_codec = pb::FieldCodec.ForInt32(170);
  private readonly pbc::RepeatedField<int> firstBuyIds_ = new pbc::RepeatedField<int>();
  public pbc::RepeatedField<int> FirstBuyIds { get { return firstBuyIds_; } }
  private uint isAdmin_;
  public uint IsAdmin { get { return isAdmin_; } set { isAdmin_ = value; } }
  private uint isFinishTutorial_;
  public uint IsFinishTutorial { get { return isFinishTutorial_; } set { isFinishTutorial_ = value; } }
  private static readonly pb::FieldCodec<int> _repeated_buyJigsawList_codec = pb::FieldCodec.ForInt32(194);
  private readonly pbc::RepeatedField<int> buyJigsawList_ = new pbc::RepeatedField<int>();
  public pbc::RepeatedField<int> BuyJigsawList { get { return buyJigsawList_; } }
  private uint isFinishCatTutorial_;
  public uint IsFinishCatTutorial { get { return isFinishCatTutorial_; } set { isFinishCatTutorial_ = value; } }
  private uint lastClaimCatTime_;
  public uint LastClaimCatTime { get { return lastClaimCatTime_; } set { lastClaimCatTime_ = value; } }
  private uint lbNextClaimIndex_;
  public uint LbNextClaimIndex { get { return lbNextClaimIndex_; } set { lbNextClaimIndex_ = value; } }
  /// <summary>
  /// A 64-bit value, written with WriteUInt64 under field 28.
  /// </summary>
  private ulong lbNextClaimTime_;
  public ulong LbNextClaimTime { get { return lbNextClaimTime_; } set { lbNextClaimTime_ = value; } }
  private string token_ = "";
  public string Token { get { return token_; } set { token_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); } }
  private long msgKey_;
  /// <summary>
  /// Written as an int64 varint. A negative key therefore takes the full 10 bytes.
  /// </summary>
  public long MsgKey { get { return msgKey_; } set { msgKey_ = value; } }
  private uint lbLastClaimIndex_;
  public uint LbLastClaimIndex { get { return lbLastClaimIndex_; } set { lbLastClaimIndex_ = value; } }
  private global::CallCatBackInfo pCallCatBackInfo_;
  /// <summary>
  /// An optional sub-message at field 32. Null means absent.
  /// </summary>
  public global::CallCatBackInfo PCallCatBackInfo { get { return pCallCatBackInfo_; } set { pCallCatBackInfo_ = value; } }
  private static readonly pb::FieldCodec<global::IntPair> _repeated_feedFoodCounts_codec = pb::FieldCodec.ForMessage(266, global::IntPair.Parser);
  private readonly pbc::RepeatedField<global::IntPair> feedFoodCounts_ = new pbc::RepeatedField<global::IntPair>();
  public pbc::RepeatedField<global::IntPair> FeedFoodCounts { get { return feedFoodCounts_; } }
  private static readonly pb::FieldCodec<int> _repeated_ownedFurnitureList_codec = pb::FieldCodec.ForInt32(274);
  private readonly pbc::RepeatedField<int> ownedFurnitureList_ = new pbc::RepeatedField<int>();
  public pbc::RepeatedField<int> OwnedFurnitureList { get { return ownedFurnitureList_; } }
  private static readonly pb::FieldCodec<global::FurnitureInfo> _repeated_furnitureInfoList_codec = pb::FieldCodec.ForMessage(282, global::FurnitureInfo.Parser);
  private readonly pbc::RepeatedField<global::FurnitureInfo> furnitureInfoList_ = new pbc::RepeatedField<global::FurnitureInfo>();
  public pbc::RepeatedField<global::FurnitureInfo> FurnitureInfoList { get { return furnitureInfoList_; } }
  private uint curStarChestBoxID_;
  public uint CurStarChestBoxID { get { return curStarChestBoxID_; } set { curStarChestBoxID_ = value; } }
  private bool bUsedFirstCharge_;
  public bool BUsedFirstCharge { get { return bUsedFirstCharge_; } set { bUsedFirstCharge_ = value; } }
  private ulong vipBoxNextClaimTime_;
  public ulong VipBoxNextClaimTime { get { return vipBoxNextClaimTime_; } set { vipBoxNextClaimTime_ = value; } }
  /// <summary>
  /// Tag 314 is field 39 with wire type 2, packed like the other int lists.
  /// </summary>
  private static readonly pb::FieldCodec<int> _repeated_popedJigsawGroup_codec = pb::FieldCodec.ForInt32(314);
  private readonly pbc::RepeatedField<int> popedJigsawGroup_ = new pbc::RepeatedField<int>();
  public pbc::RepeatedField<int> PopedJigsawGroup { get { return popedJigsawGroup_; } }

  public override bool Equals(object other) {
    return Equals(other as UserData);
  }

  public bool Equals(UserData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Name != other.Name) return false;
    if (UserId != other.UserId) return false;
    // Repeated fields compare element by element in order, so the same ids in a different order
    // make two objects unequal.
    if(!ownedJigsaw_.Equals(other.ownedJigsaw_)) return false;
    if (HeartCount != other.HeartCount) return false;
    if(!collectionData_.Equals(other.collectionData_)) return false;
    if(!ownedJigsawGroup_.Equals(other.ownedJigsawGroup_)) return false;
    if(!ownedJigsawPieces_.Equals(other.ownedJigsawPieces_)) return false;
    if (CatAttendance != other.CatAttendance) return false;
    if (CurrentCatFood != other.CurrentCatFood) return false;
    if (CatGoHomeTime != other.CatGoHomeTime) return false;
    if(!piecesPools_.Equals(other.piecesPools_)) return false;
    if (DiamondCount != other.DiamondCount) return false;
    if (SpiritCount != other.SpiritCount) return false;
    // object.Equals handles a null sub-message on either side without throwing.
    if (!object.Equals(PlayerSpiritInfo, other.PlayerSpiritInfo)) return false;
    if(!watchAdsInfo_.Equals(other.watchAdsInfo_)) return false;
    if(!purchaseSpriteInfo_.Equals(other.purchaseSpriteInfo_)) return false;
    if (DailyRefreshTime != other.DailyRefreshTime) return false;
    if (Vip1ExpireTime != other.Vip1ExpireTime) return false;
    if (Vip2ExpireTime != other.Vip2ExpireTime) return false;
    if (Vip3ExpireTime != other.Vip3ExpireTime) return false;
    if(!firstBuyIds_.Equals(other.firstBuyIds_)) return false;
    if (IsAdmin != other.IsAdmin) return false;
    if (IsFinishTutorial != other.IsFinishTutorial) return false;
    if(!buyJigsawList_.Equals(other.buyJigsawList_)) return false;
    if (IsFinishCatTutorial != other.IsFinishCatTutorial) return false;
    if (LastClaimCatTime != other.LastClaimCatTime) return false;
    if (LbNextClaimIndex != other.LbNextClaimIndex) return false;
    if (LbNextClaimTime != other.LbNextClaimTime) return false;
    if (Token != other.Token) return false;
    if (MsgKey != other.MsgKey) return false;
    if (LbLastClaimIndex != other.LbLastClaimIndex) return false;
    if (!object.Equals(PCallCatBackInfo, other.PCallCatBackInfo)) return false;
    if(!feedFoodCounts_.Equals(other.feedFoodCounts_)) return false;
    if(!ownedFurnitureList_.Equals(other.ownedFurnitureList_)) return false;
    if(!furnitureInfoList_.Equals(other.furnitureInfoList_)) return false;
    if (CurStarChestBoxID != other.CurStarChestBoxID) return false;
    if (BUsedFirstCharge != other.BUsedFirstCharge) return false;
    if (VipBoxNextClaimTime != other.VipBoxNextClaimTime) return false;
    if(!popedJigsawGroup_.Equals(other.popedJigsawGroup_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  public override int GetHashCode() {
    int hash = 1;
    // Strings and scalars are mixed in only when non-empty or non-zero, while every repeated field
    // is XORed in unconditionally.
    if (Name.Length != 0) hash ^= Name.GetHashCode();
    if (UserId.Length != 0) hash ^= UserId.GetHashCode();
    hash ^= ownedJigsaw_.GetHashCode();
    if (HeartCount != 0) hash ^= HeartCount.GetHashCode();
    hash ^= collectionData_.GetHashCode();
    hash ^= ownedJigsawGroup_.GetHashCode();
    hash ^= ownedJigsawPieces_.GetHashCode();
    if (CatAttendance != 0) hash ^= CatAttendance.GetHashCode();
    if (CurrentCatFood != 0) hash ^= CurrentCatFood.GetHashCode();
    if (CatGoHomeTime != 0) hash ^= CatGoHomeTime.GetHashCode();
    hash ^= piecesPools_.GetHashCode();
    if (DiamondCount != 0) hash ^= DiamondCount.GetHashCode();
    if (SpiritCount != 0) hash ^= SpiritCount.GetHashCode();
    if (playerSpiritInfo_ != null) hash ^= PlayerSpiritInfo.GetHashCode();
    hash ^= watchAdsInfo_.GetHashCode();
    hash ^= purchaseSpriteInfo_.GetHashCode();
    if (DailyRefreshTime != 0) hash ^= DailyRefreshTime.GetHashCode();
    if (Vip1ExpireTime != 0) hash ^= Vip1ExpireTime.GetHashCode();
    if (Vip2ExpireTime != 0) hash ^= Vip2ExpireTime.GetHashCode();
    if (Vip3ExpireTime != 0) hash ^= Vip3ExpireTime.GetHashCode();
    hash ^= firstBuyIds_.GetHashCode();
    if (IsAdmin != 0) hash ^= IsAdmin.GetHashCode();
    if (IsFinishTutorial != 0) hash ^= IsFinishTutorial.GetHashCode();
    hash ^= buyJigsawList_.GetHashCode();
    if (IsFinishCatTutorial != 0) hash ^= IsFinishCatTutorial.GetHashCode();
    if (LastClaimCatTime != 0) hash ^= LastClaimCatTime.GetHashCode();
    if (LbNextClaimIndex != 0) hash ^= LbNextClaimIndex.GetHashCode();
    if (LbNextClaimTime != 0) hash ^= LbNextClaimTime.GetHashCode();
    if (Token.Length != 0) hash ^= Token.GetHashCode();
    if (MsgKey != 0) hash ^= MsgKey.GetHashCode();
    if (LbLastClaimIndex != 0) hash ^= LbLastClaimIndex.GetHashCode();
    if (pCallCatBackInfo_ != null) hash ^= PCallCatBackInfo.GetHashCode();
    hash ^= feedFoodCounts_.GetHashCode();
    hash ^= ownedFurnitureList_.GetHashCode();
    hash ^= furnitureInfoList_.GetHashCode();
    if (CurStarChestBoxID != 0) hash ^= CurStarChestBoxID.GetHashCode();
    if (BUsedFirstCharge != false) hash ^= BUsedFirstCharge.GetHashCode();
    if (VipBoxNextClaimTime != 0) hash ^= VipBoxNextClaimTime.GetHashCode();
    hash ^= popedJigsawGroup_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  /// <summary>
  /// Fields are written in field-number order, and zero, false, empty and null values are skipped.
  /// </summary>
  public void WriteTo(pb::CodedOutputStream output) {
    // Fields from 16 on take a two-byte tag: field 16 with wire type 2 is 130 = 0x82, 0x01.
    if (Name.Length != 0) { output.WriteRawTag(10); output.WriteString(Name); }
    if (UserId.Length != 0) { output.WriteRawTag(18); output.WriteString(UserId); }
    ownedJigsaw_.WriteTo(output, _repeated_ownedJigsaw_codec);
    if (HeartCount != 0) { output.WriteRawTag(32); output.WriteUInt32(HeartCount); }
    collectionData_.WriteTo(output, _repeated_collectionData_codec);
    ownedJigsawGroup_.WriteTo(output, _repeated_ownedJigsawGroup_codec);
    ownedJigsawPieces_.WriteTo(output, _repeated_ownedJigsawPieces_codec);
    if (CatAttendance != 0) { output.WriteRawTag(64); output.WriteUInt32(CatAttendance); }
    if (CurrentCatFood != 0) { output.WriteRawTag(72); output.WriteUInt32(CurrentCatFood); }
    if (CatGoHomeTime != 0) { output.WriteRawTag(80); output.WriteUInt32(CatGoHomeTime); }
    piecesPools_.WriteTo(output, _repeated_piecesPools_codec);
    if (DiamondCount != 0) { output.WriteRawTag(96); output.WriteUInt32(DiamondCount); }
    if (SpiritCount != 0) { output.WriteRawTag(104); output.WriteUInt32(SpiritCount); }
    // Tag 114 is field 14 with wire type 2. WriteMessage writes the sub-message's length and then
    // its body.
    if (playerSpiritInfo_ != null) { output.WriteRawTag(114); output.WriteMessage(PlayerSpiritInfo); }
    watchAdsInfo_.WriteTo(output, _repeated_watchAdsInfo_codec);
    purchaseSpriteInfo_.WriteTo(output, _repeated_purchaseSpriteInfo_codec);
    // Two-byte tags are little-endian 7-bit groups: 136, 1 reads as (136 - 128) + 1 × 128 = 136,
    // which is 17 << 3, so field 17 as a varint.
    if (DailyRefreshTime != 0) { output.WriteRawTag(136, 1); output.WriteUInt32(DailyRefreshTime); }
    if (Vip1ExpireTime != 0) { output.WriteRawTag(144, 1); output.WriteUInt32(Vip1ExpireTime); }
    if (Vip2ExpireTime != 0) { output.WriteRawTag(152, 1); output.WriteUInt32(Vip2ExpireTime); }
    if (Vip3ExpireTime != 0) { output.WriteRawTag(160, 1); output.WriteUInt32(Vip3ExpireTime); }
    firstBuyIds_.WriteTo(output, _repeated_firstBuyIds_codec);
    if (IsAdmin != 0) { output.WriteRawTag(176, 1); output.WriteUInt32(IsAdmin); }
    if (IsFinishTutorial != 0) { output.WriteRawTag(184, 1); output.WriteUInt32(IsFinishTutorial); }
    buyJigsawList_.WriteTo(output, _repeated_buyJigsawList_codec);
    if (IsFinishCatTutorial != 0) { output.WriteRawTag(200, 1); output.WriteUInt32(IsFinishCatTutorial); }
    if (LastClaimCatTime != 0) { output.WriteRawTag(208, 1); output.WriteUInt32(LastClaimCatTime); }
    if (LbNextClaimIndex != 0) { output.WriteRawTag(216, 1); output.WriteUInt32(LbNextClaimIndex); }
    if (LbNextClaimTime != 0) { output.WriteRawTag(224, 1); output.WriteUInt64(LbNextClaimTime); }
    if (Token.Length != 0) { output.WriteRawTag(234, 1); output.WriteString(Token); }
    if (MsgKey != 0) { output.WriteRawTag(240, 1); output.WriteInt64(MsgKey); }
    if (LbLastClaimIndex != 0) { output.WriteRawTag(248, 1); output.WriteUInt32(LbLastClaimIndex); }
    // 130, 2 reads as 2 + 2 × 128 = 258, which is 32 << 3 | 2, so the call-back sub-message is
    // field 32.
    if (pCallCatBackInfo_ != null) { output.WriteRawTag(130, 2); output.WriteMessage(PCallCatBackInfo); }
    feedFoodCounts_.WriteTo(output, _repeated_feedFoodCounts_codec);
    ownedFurnitureList_.WriteTo(output, _repeated_ownedFurnitureList_codec);
    furnitureInfoList_.WriteTo(output, _repeated_furnitureInfoList_codec);
    if (CurStarChestBoxID != 0) { output.WriteRawTag(160, 2); output.WriteUInt32(CurStarChestBoxID); }
    if (BUsedFirstCharge != false) { output.WriteRawTag(168, 2); output.WriteBool(BUsedFirstCharge); }
    if (VipBoxNextClaimTime != 0) { output.WriteRawTag(176, 2); output.WriteUInt64(VipBoxNextClaimTime); }
    popedJigsawGroup_.WriteTo(output, _repeated_popedJigsawGroup_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  public int CalculateSize() {
    int size = 0;
    // The one-byte tag plus ComputeStringSize, which counts the length prefix and the UTF-8 bytes.
    if (Name.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
    if (UserId.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(UserId);
    size += ownedJigsaw_.CalculateSize(_repeated_ownedJigsaw_codec);
    if (HeartCount != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(HeartCount);
    size += collectionData_.CalculateSize(_repeated_collectionData_codec);
    size += ownedJigsawGroup_.CalculateSize(_repeated_ownedJigsawGroup_codec);
    size += ownedJigsawPieces_.CalculateSize(_repeated_ownedJigsawPieces_codec);
    if (CatAttendance != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CatAttendance);
    if (CurrentCatFood != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CurrentCatFood);
    if (CatGoHomeTime != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CatGoHomeTime);
    size += piecesPools_.CalculateSize(_repeated_piecesPools_codec);
    if (DiamondCount != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(DiamondCount);
    if (SpiritCount != 0) size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SpiritCount);
    // The tag byte plus ComputeMessageSize, which includes the sub-message's length prefix.
    if (playerSpiritInfo_ != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(PlayerSpiritInfo);
    size += watchAdsInfo_.CalculateSize(_repeated_watchAdsInfo_codec);
    size += purchaseSpriteInfo_.CalculateSize(_repeated_purchaseSpriteInfo_codec);
    // From field 16 on, the tag costs two bytes, which is why the constant here changes from 1 to
    // 2.
    if (DailyRefreshTime != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(DailyRefreshTime);
    if (Vip1ExpireTime != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Vip1ExpireTime);
    if (Vip2ExpireTime != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Vip2ExpireTime);
    if (Vip3ExpireTime != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Vip3ExpireTime);
    size += firstBuyIds_.CalculateSize(_repeated_firstBuyIds_codec);
    if (IsAdmin != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(IsAdmin);
    if (IsFinishTutorial != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(IsFinishTutorial);
    size += buyJigsawList_.CalculateSize(_repeated_buyJigsawList_codec);
    if (IsFinishCatTutorial != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(IsFinishCatTutorial);
    if (LastClaimCatTime != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(LastClaimCatTime);
    if (LbNextClaimIndex != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(LbNextClaimIndex);
    if (LbNextClaimTime != 0) size += 2 + pb::CodedOutputStream.ComputeUInt64Size(LbNextClaimTime);
    if (Token.Length != 0) size += 2 + pb::CodedOutputStream.ComputeStringSize(Token);
    if (MsgKey != 0) size += 2 + pb::CodedOutputStream.ComputeInt64Size(MsgKey);
    if (LbLastClaimIndex != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(LbLastClaimIndex);
    if (pCallCatBackInfo_ != null) size += 2 + pb::CodedOutputStream.ComputeMessageSize(PCallCatBackInfo);
    size += feedFoodCounts_.CalculateSize(_repeated_feedFoodCounts_codec);
    size += ownedFurnitureList_.CalculateSize(_repeated_ownedFurnitureList_codec);
    size += furnitureInfoList_.CalculateSize(_repeated_furnitureInfoList_codec);
    if (CurStarChestBoxID != 0) size += 2 + pb::CodedOutputStream.ComputeUInt32Size(CurStarChestBoxID);
    // Two tag bytes plus one byte for the bool.
    if (BUsedFirstCharge != false) size += 2 + 1;
    if (VipBoxNextClaimTime != 0) size += 2 + pb::CodedOutputStream.ComputeUInt64Size(VipBoxNextClaimTime);
    size += popedJigsawGroup_.CalculateSize(_repeated_popedJigsawGroup_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Scalars and strings are overwritten only when other's value is non-zero or non-empty, and
  /// repeated fields are appended. Merging an object into an equal copy therefore doubles every
  /// list.
  /// </summary>
  public void MergeFrom(UserData other) {
    if (other == null) {
      return;
    }
    if (other.Name.Length != 0) Name = other.Name;
    if (other.UserId.Length != 0) UserId = other.UserId;
    ownedJigsaw_.Add(other.ownedJigsaw_);
    if (other.HeartCount != 0) HeartCount = other.HeartCount;
    collectionData_.Add(other.collectionData_);
    ownedJigsawGroup_.Add(other.ownedJigsawGroup_);
    ownedJigsawPieces_.Add(other.ownedJigsawPieces_);
    if (other.CatAttendance != 0) CatAttendance = other.CatAttendance;
    if (other.CurrentCatFood != 0) CurrentCatFood = other.CurrentCatFood;
    if (other.CatGoHomeTime != 0) CatGoHomeTime = other.CatGoHomeTime;
    piecesPools_.Add(other.piecesPools_);
    if (other.DiamondCount != 0) DiamondCount = other.DiamondCount;
    if (other.SpiritCount != 0) SpiritCount = other.SpiritCount;
    // A set sub-message is merged into the existing one, which is created first when absent,
    // rather than replacing it.
    if (other.playerSpiritInfo_ != null) {
      if (playerSpiritInfo_ == null) {
        PlayerSpiritInfo = new global::SpiritInfo();
      }
      PlayerSpiritInfo.MergeFrom(other.PlayerSpiritInfo);
    }
    watchAdsInfo_.Add(other.watchAdsInfo_);
    purchaseSpriteInfo_.Add(other.purchaseSpriteInfo_);
    if (other.DailyRefreshTime != 0) DailyRefreshTime = other.DailyRefreshTime;
    if (other.Vip1ExpireTime != 0) Vip1ExpireTime = other.Vip1ExpireTime;
    if (other.Vip2ExpireTime != 0) Vip2ExpireTime = other.Vip2ExpireTime;
    if (other.Vip3ExpireTime != 0) Vip3ExpireTime = other.Vip3ExpireTime;
    firstBuyIds_.Add(other.firstBuyIds_);
    if (other.IsAdmin != 0) IsAdmin = other.IsAdmin;
    if (other.IsFinishTutorial != 0) IsFinishTutorial = other.IsFinishTutorial;
    buyJigsawList_.Add(other.buyJigsawList_);
    if (other.IsFinishCatTutorial != 0) IsFinishCatTutorial = other.IsFinishCatTutorial;
    if (other.LastClaimCatTime != 0) LastClaimCatTime = other.LastClaimCatTime;
    if (other.LbNextClaimIndex != 0) LbNextClaimIndex = other.LbNextClaimIndex;
    if (other.LbNextClaimTime != 0) LbNextClaimTime = other.LbNextClaimTime;
    if (other.Token.Length != 0) Token = other.Token;
    if (other.MsgKey != 0) MsgKey = other.MsgKey;
    if (other.LbLastClaimIndex != 0) LbLastClaimIndex = other.LbLastClaimIndex;
    if (other.pCallCatBackInfo_ != null) {
      if (pCallCatBackInfo_ == null) {
        PCallCatBackInfo = new global::CallCatBackInfo();
      }
      PCallCatBackInfo.MergeFrom(other.PCallCatBackInfo);
    }
    feedFoodCounts_.Add(other.feedFoodCounts_);
    ownedFurnitureList_.Add(other.ownedFurnitureList_);
    furnitureInfoList_.Add(other.furnitureInfoList_);
    if (other.CurStarChestBoxID != 0) CurStarChestBoxID = other.CurStarChestBoxID;
    if (other.BUsedFirstCharge != false) BUsedFirstCharge = other.BUsedFirstCharge;
    if (other.VipBoxNextClaimTime != 0) VipBoxNextClaimTime = other.VipBoxNextClaimTime;
    popedJigsawGroup_.Add(other.popedJigsawGroup_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag has already decoded multi-byte tags, so the cases below are plain tag values such as
    // 136 for field 17.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: Name = input.ReadString(); break;
        case 18: UserId = input.ReadString(); break;
        case 26: ownedJigsaw_.AddEntriesFrom(input, _repeated_ownedJigsaw_codec); break;
        case 32: HeartCount = input.ReadUInt32(); break;
        case 42: collectionData_.AddEntriesFrom(input, _repeated_collectionData_codec); break;
        // Tags 48 and 50 are the unpacked and packed forms of field 6. Both are accepted, and the
        // same holds for the later case pairs.
        case 48:
        case 50: ownedJigsawGroup_.AddEntriesFrom(input, _repeated_ownedJigsawGroup_codec); break;
        case 58: ownedJigsawPieces_.AddEntriesFrom(input, _repeated_ownedJigsawPieces_codec); break;
        case 64: CatAttendance = input.ReadUInt32(); break;
        case 72: CurrentCatFood = input.ReadUInt32(); break;
        case 80: CatGoHomeTime = input.ReadUInt32(); break;
        case 90: piecesPools_.AddEntriesFrom(input, _repeated_piecesPools_codec); break;
        case 96: DiamondCount = input.ReadUInt32(); break;
        case 104: SpiritCount = input.ReadUInt32(); break;
        // A repeated occurrence of field 14 merges into the sub-message already read instead of
        // starting a fresh one.
        case 114: {
          if (playerSpiritInfo_ == null) {
            PlayerSpiritInfo = new global::SpiritInfo();
          }
          input.ReadMessage(PlayerSpiritInfo);
          break;
        }
        case 122: watchAdsInfo_.AddEntriesFrom(input, _repeated_watchAdsInfo_codec); break;
        case 130: purchaseSpriteInfo_.AddEntriesFrom(input, _repeated_purchaseSpriteInfo_codec); break;
        case 136: DailyRefreshTime = input.ReadUInt32(); break;
        case 144: Vip1ExpireTime = input.ReadUInt32(); break;
        case 152: Vip2ExpireTime = input.ReadUInt32(); break;
        case 160: Vip3ExpireTime = input.ReadUInt32(); break;
        case 168:
        case 170: firstBuyIds_.AddEntriesFrom(input, _repeated_firstBuyIds_codec); break;
        case 176: IsAdmin = input.ReadUInt32(); break;
        case 184: IsFinishTutorial = input.ReadUInt32(); break;
        case 192:
        case 194: buyJigsawList_.AddEntriesFrom(input, _repeated_buyJigsawList_codec); break;
        case 200: IsFinishCatTutorial = input.ReadUInt32(); break;
        case 208: LastClaimCatTime = input.ReadUInt32(); break;
        case 216: LbNextClaimIndex = input.ReadUInt32(); break;
        case 224: LbNextClaimTime = input.ReadUInt64(); break;
        case 234: Token = input.ReadString(); break;
        case 240: MsgKey = input.ReadInt64(); break;
        case 248: LbLastClaimIndex = input.ReadUInt32(); break;
        // Tag 258 is field 32. As with field 14, repeated occurrences merge into one
        // CallCatBackInfo.
        case 258: {
          if (pCallCatBackInfo_ == null) {
            PCallCatBackInfo = new global::CallCatBackInfo();
          }
          input.ReadMessage(PCallCatBackInfo);
          break;
        }
        case 266: feedFoodCounts_.AddEntriesFrom(input, _repeated_feedFoodCounts_codec); break;
        case 272:
        case 274: ownedFurnitureList_.AddEntriesFrom(input, _repeated_ownedFurnitureList_codec); break;
        case 282: furnitureInfoList_.AddEntriesFrom(input, _repeated_furnitureInfoList_codec); break;
        case 288: CurStarChestBoxID = input.ReadUInt32(); break;
        case 296: BUsedFirstCharge = input.ReadBool(); break;
        case 304: VipBoxNextClaimTime = input.ReadUInt64(); break;
        case 312:
        case 314: popedJigsawGroup_.AddEntriesFrom(input, _repeated_popedJigsawGroup_codec); break;
      }
    }
  }
}

/// <summary>
/// A key and a count (message 6), used for counts per id: ads watched, spirits bought, food fed.
/// </summary>
public sealed class IntPair : pb::IMessage<IntPair> {
  /// <summary>
  /// The parser's factory makes an empty pair, and MergeFrom(CodedInputStream) then fills it.
  /// </summary>
  private static readonly pb::MessageParser<IntPair> _parser = new pb::MessageParser<IntPair>(() => new IntPair());
  private pb::UnknownFieldSet _unknownFields;
  public static pb::MessageParser<IntPair> Parser { get { return _parser; } }
  public static pbr::MessageDescriptor Descriptor {
    // Position 6 in the message list of UserDataReflection's file descriptor.
    get { return global::UserDataReflection.Descriptor.MessageTypes[6]; }
  }
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  public IntPair() {
  }

  public IntPair(IntPair other) : this() {
    key_ = other.key_;
    value_ = other.value_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  public IntPair Clone() {
    return new IntPair(this);
  }

  private int key_;
  /// <summary>
  /// Key and Value are both int32 fields, 1 and 2, with one-byte tags 8 and 16.
  /// </summary>
  public int Key { get { return key_; } set { key_ = value; } }
  private int value_;
  /// <summary>
  /// Value has a public setter, and UserData's AddPairCount increments it in place on the stored
  /// pair.
  /// </summary>
  public int Value { get { return value_; } set { value_ = value; } }

  public override bool Equals(object other) {
    return Equals(other as IntPair);
  }

  public bool Equals(IntPair other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Key != other.Key) return false;
    if (Value != other.Value) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  public override int GetHashCode() {
    int hash = 1;
    // A zero key or value leaves the hash unchanged, so the pair {0, 0} hashes to 1.
    if (Key != 0) hash ^= Key.GetHashCode();
    if (Value != 0) hash ^= Value.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  public void WriteTo(pb::CodedOutputStream output) {
    // A zero key or value is not written. A negative int32 is written as a 10-byte varint.
    if (Key != 0) { output.WriteRawTag(8); output.WriteInt32(Key); }
    if (Value != 0) { output.WriteRawTag(16); output.WriteInt32(Value); }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  public int CalculateSize() {
    int size = 0;
    if (Key != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(Key);
    if (Value != 0) size += 1 + pb::CodedOutputStream.ComputeInt32Size(Value);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  public void MergeFrom(IntPair other) {
    if (other == null) {
      return;
    }
    // Only non-zero values overwrite, so merging cannot reset a count to zero.
    if (other.Key != 0) Key = other.Key;
    if (other.Value != 0) Value = other.Value;
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        // A later occurrence of either tag overwrites the earlier value.
        case 8: Key = input.ReadInt32(); break;
        case 16: Value = input.ReadInt32(); break;
      }
    }
  }
}
#endregion
