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
/// Counters for calling a cat back, stored as proto3 uint32 fields 1 to 8. Each field is written
/// only when it is non-zero, so a zero count and a missing field read back the same.
/// </summary>
public sealed class CallCatBackInfo : pb::IMessage<CallCatBackInfo> {
  private static readonly pb::MessageParser<CallCatBackInfo> _parser = new pb::MessageParser<CallCatBackInfo>(() => new CallCatBackInfo());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<CallCatBackInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 7 picks this message from UserDataReflection's descriptor list and has to agree with
    // the order of that list.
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
    iBellCount_ = other.iBellCount_;
    iUseDiamondTimes_ = other.iUseDiamondTimes_;
    iUseVipTimes_ = other.iUseVipTimes_;
    iUseAdsTimes_ = other.iUseAdsTimes_;
    iBronzeBellCount_ = other.iBronzeBellCount_;
    iSilverBellCount_ = other.iSilverBellCount_;
    iGoldBellCount_ = other.iGoldBellCount_;
    iCurWatchAdsTimes_ = other.iCurWatchAdsTimes_;
    // Unknown fields are cloned so a copy still writes back fields this schema does not know.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public CallCatBackInfo Clone() {
    return new CallCatBackInfo(this);
  }

  /// <summary>Field number for the "iBellCount" field.</summary>
  public const int IBellCountFieldNumber = 1;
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
    if (IBellCount != other.IBellCount) return false;
    if (IUseDiamondTimes != other.IUseDiamondTimes) return false;
    if (IUseVipTimes != other.IUseVipTimes) return false;
    if (IUseAdsTimes != other.IUseAdsTimes) return false;
    if (IBronzeBellCount != other.IBronzeBellCount) return false;
    if (ISilverBellCount != other.ISilverBellCount) return false;
    if (IGoldBellCount != other.IGoldBellCount) return false;
    if (ICurWatchAdsTimes != other.ICurWatchAdsTimes) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Fields at their default value are left out of the hash, as WriteTo leaves them off the wire.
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
    // Tag 8 is field 1 with varint wire type (1 << 3 | 0); each following tag steps by 8 for the
    // next field number.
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
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (IBellCount != 0) {
      // Field numbers below 16 fit a one-byte tag, hence the 1 added to each varint size. This sum
      // must stay in step with WriteTo.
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
    if (other == null) {
      return;
    }
    // A zero in other is treated as unset, so merging can change a counter but never reset it to
    // zero.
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
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag returns 0 at the end of the input. A field that appears twice keeps the value read
    // last.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Unrecognised tags are kept rather than dropped, so they survive a later WriteTo.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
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
/// One puzzle's progress. Placed piece ids go on the wire as a bitset packed into int32 words
/// (field 2). AssembledIDListView holds the same ids as a plain list, and AssembledIDListData holds
/// them as a BitArray. Only AssembledIDList is serialised, parsed, cloned and compared.
/// </summary>
public sealed class JigsawData : pb::IMessage<JigsawData> {
  private static readonly pb::MessageParser<JigsawData> _parser = new pb::MessageParser<JigsawData>(() => new JigsawData());
  /// <summary>
  /// 18 is field 2 with length-delimited wire type, so the words are written packed.
  /// </summary>
  private static readonly pb::FieldCodec<int> _repeated_assembledIDList_codec = pb::FieldCodec.ForInt32(18);
  private scg::List<int> AssembledIDListView = new scg::List<int>();
  private BitArray AssembledIDListData;
  private pb::UnknownFieldSet _unknownFields;
  private readonly pbc::RepeatedField<int> assembledIDList_ = new pbc::RepeatedField<int>();

  /// <summary>
  /// An empty inList leaves AssembledIDList empty. The ids are copied into the view, so later
  /// changes to inList do not reach it.
  /// </summary>
  public JigsawData(int id,scg::List<int> inList)
  {
    IJigsawID = id;
    HasDoneOnce = false;
    if(inList.Count > 0)
    {
      AssembledIDListView.AddRange(inList);
      ConstructFromView();
    }
  }

  /// <summary>
  /// Rebuilds the BitArray and AssembledIDList from the view. Bit i lands in word i / 32 at bit i %
  /// 32. For example, ids {0, 3, 33} give maxId 34 and two words: 9 (bits 0 and 3) and 2 (bit 1 of
  /// the second word).
  /// </summary>
  private void ConstructFromView()
  {
    Debug.Log("ConstructFromView");
    try
    {
      // An empty view gives -1 + 1 = 0, so nothing is rebuilt and AssembledIDList keeps its old
      // words.
      var maxId = GetMaxAssembledID() + 1;
      if(maxId > 0)
      {
        AssembledIDListData = new BitArray(maxId);
        foreach(var assembledId in AssembledIDListView)
        {
          // A negative id throws here, before AssembledIDList is cleared. The catch below logs it
          // and the old words stay.
          AssembledIDListData[assembledId] = true;
        }
        // 34 bits need ceil(34 / 32) = 2 words. An id of 31 sets the sign bit, so a word can be
        // negative.
        int a = Mathf.CeilToInt(maxId/32f);
        int[] arr = new int[a];
        AssembledIDListData.CopyTo(arr,0);
        AssembledIDList.Clear();
        AssembledIDList.AddRange(arr);
      }
    }
    catch(System.Exception e)
    {
      Debug.Log(" ConstructFromView Exception " + e.Message);
    }

    Debug.Log("ConstructFromView End");
  }

  /// <summary>
  /// Returns -1 for an empty view.
  /// </summary>
  private int GetMaxAssembledID()
  {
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
  /// Fills the view from the words after parsing, since MergeFrom and the copy constructor only set
  /// AssembledIDList. The BitArray gets 32 bits per word, so its length can exceed the highest id;
  /// unset trailing bits add nothing. Ids are appended without clearing the view, so each call adds
  /// them again.
  /// </summary>
  public void AfterConstruction()
  {
    if(AssembledIDList.Count > 0)
    {
      AssembledIDListData = new BitArray(AssembledIDList.ToArray());
      for (int i = 0; i < AssembledIDListData.Length; i++) 
      {
        if(AssembledIDListData[i]== true)
        {
          AssembledIDListView.Add(i);
        }
      }
    } 
  }
  /// <summary>
  /// Adopts target's state only when target holds at least one id missing from this view. A target
  /// whose ids are all present leaves this object unchanged and returns false. After adoption both
  /// objects refer to the same view list and BitArray.
  /// </summary>
  public bool OverrideByTarget(JigsawData target)
  {
    foreach(var assembledId in target.AssembledIDListView)
    {
      if(AssembledIDListView.IndexOf(assembledId) < 0)
      {
        AssembledIDList.Clear();
        AssembledIDList.AddRange(target.AssembledIDList);
        AssembledIDListData = target.AssembledIDListData;
        AssembledIDListView = target.AssembledIDListView;
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Returns the live view list, not a copy. Changes made through it do not reach the BitArray or
  /// AssembledIDList until ConstructFromView runs.
  /// </summary>
  public scg::List<int> GetTargetMeshIDAssembledList()
  {
    return AssembledIDListView;
  }

  /// <summary>
  /// Ids are only ever added here. The result is true whenever GameUtil.UnorderedEqual reports the
  /// lists different, even if nothing new is added: view {1, 2, 3} with input {2} returns true and
  /// leaves the ids as they were.
  /// </summary>
  public bool UpdateJigsawData(scg::List<int> assembledIDList)
  {
    if(GameUtil.UnorderedEqual(assembledIDList, AssembledIDListView))
    {
      return false;
    }
    AssembledIDListView.AddRange(assembledIDList);
    // The AddRange above runs on the old list, so a list shared through OverrideByTarget gets the
    // new ids too. Distinct then removes duplicates and gives this object a list of its own.
    AssembledIDListView = AssembledIDListView.Distinct().ToList();
    ConstructFromView();
    return true;
  }
  /// <summary>
  /// Nulls the BitArray; AfterConstruction or ConstructFromView builds it again.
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
  /// Copies only the wire fields, so the clone starts with an empty view and a null BitArray until
  /// AfterConstruction runs on it.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public JigsawData(JigsawData other) : this() {
    iJigsawID_ = other.iJigsawID_;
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
    // Equality looks only at the id, the packed words and the flag, not at the view or BitArray.
    if(!assembledIDList_.Equals(other.assembledIDList_)) return false;
    if (HasDoneOnce != other.HasDoneOnce) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (IJigsawID != 0) hash ^= IJigsawID.GetHashCode();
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
    // The codec writes the words packed under tag 18; an empty list writes nothing.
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
      // A bool takes the tag byte plus one value byte.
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
    // Words from other are appended after this object's words, so other's bit i reads back as id i
    // + 32 × the existing word count.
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
        // 16 is the unpacked form of field 2 and 18 the packed form; both are accepted, and each
        // read appends to the existing words.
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
/// A collection theme entry with proto3 uint32 and bool fields, each written only when non-zero or
/// true.
/// </summary>
public sealed class CollectionData : pb::IMessage<CollectionData> {
  private static readonly pb::MessageParser<CollectionData> _parser = new pb::MessageParser<CollectionData>(() => new CollectionData());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<CollectionData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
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
    if (IThemeId != other.IThemeId) return false;
    if (BViewed != other.BViewed) return false;
    if (ICollectedTime != other.ICollectedTime) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (IThemeId != 0) hash ^= IThemeId.GetHashCode();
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
    // A false BViewed in other is treated as unset, so merging cannot clear a true flag.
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
#endregion
