/*
 * Checks the save model: UserData round trips through protobuf bytes, JigsawData packs assembled
 * piece ids into 32-bit words, and PlayerData keeps furniture slots and popped groups across
 * UpdateForLogin. Parsed data goes through AfterConstruction before its id lists are read back.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Xunit;

public class UserDataTests
{
    static List<int> Ids(params int[] ids) { return new List<int>(ids); }

    [Fact]
    public void SavedDataParsesBackEqualWithAssembledIds()
    {
        UserData data = new UserData();
        data.UpdateUserOwnedJigsaw(100001, Ids(33, 0, 31, 3));
        // An empty list still creates the jigsaw entry, which reads back empty.
        data.UpdateUserOwnedJigsaw(100002, Ids());

        // Ids 0, 3 and 31 share the first word (31 is its sign bit); 33 is bit 1 of the second.
        Assert.Equal(new[] { 1 + 8 + int.MinValue, 2 }, data.GetJigsawDataByID(100001).AssembledIDList);

        // After parsing, AfterConstruction rebuilds the ids from the words in ascending order: 0,
        // 3, 31, 33.
        UserData back = UserData.Parser.ParseFrom(data.ToByteArray());
        back.AfterConstruction();
        Assert.Equal(new[] { 0, 3, 31, 33 }, back.GetJigsawDataByID(100001).GetTargetMeshIDAssembledList());
        Assert.Empty(back.GetJigsawDataByID(100002).GetTargetMeshIDAssembledList());
    }

    [Fact]
    public void EveryDescriptorFieldSurvivesTheWire()
    {
        UserData data = new UserData();
        // Fields are filled in field-number order; a repeated field gets one element, any other
        // field a set value.
        foreach (FieldDescriptor field in UserData.Descriptor.Fields.InFieldNumberOrder())
        {
            // A non-default value of the field's type: an empty message, "x", or the field number.
            object value = field.FieldType == FieldType.Message ? Activator.CreateInstance(field.MessageType.ClrType)
                : field.FieldType == FieldType.String ? "x"
                : Convert.ChangeType(field.FieldNumber, field.IsRepeated ? typeof(int) : field.Accessor.GetValue(data).GetType());
            if (field.IsRepeated)
            {
                ((System.Collections.IList)field.Accessor.GetValue(data)).Add(value);
            }
            else
            {
                field.Accessor.SetValue(data, value);
            }
        }
        byte[] bytes = data.ToByteArray();
        // The computed size must match the written length, and both parsing and Clone must give an
        // equal message.
        Assert.Equal(bytes.Length, data.CalculateSize());
        Assert.Equal(data, UserData.Parser.ParseFrom(bytes));
        Assert.Equal(data, data.Clone());
    }

    [Fact]
    public void JigsawDataChangesOnlyOnNewIdsAndOverridesOnlyWithNewIds()
    {
        JigsawData data = new JigsawData(5, Ids(1, 2));
        // Ids already present, in any order or repeated, are no change.
        Assert.False(data.UpdateJigsawData(Ids(2, 1, 2)));
        // A new id joins the set: ids 1, 2 and 4 in one word give 2 + 4 + 16 = 22.
        Assert.True(data.UpdateJigsawData(Ids(4, 2)));
        Assert.Equal(new[] { 1, 2, 4 }, data.GetTargetMeshIDAssembledList());
        Assert.Equal(new[] { 2 + 4 + 16 }, data.AssembledIDList);

        // A target holding only known ids does not override; one with a new id replaces the list,
        // so 40 lands at bit 8 of the second word and the first word becomes 0.
        Assert.False(data.OverrideByTarget(new JigsawData(5, Ids(4, 1))));
        Assert.Equal(new[] { 1, 2, 4 }, data.GetTargetMeshIDAssembledList());
        Assert.True(data.OverrideByTarget(new JigsawData(5, Ids(40))));
        Assert.Equal(new[] { 40 }, data.GetTargetMeshIDAssembledList());
        Assert.Equal(new[] { 0, 1 << 8 }, data.AssembledIDList);
    }

    [Fact]
    public void FurnitureSlotsAndPoppedGroups()
    {
        PlayerData data = GameHost.Start();
        // Setting slot 2 twice keeps the last id, the same furniture may sit in another slot, and
        // the unset slot 4 reads 0.
        data.UpdateFurnitureInfo(2, 5001);
        data.UpdateFurnitureInfo(2, 5002);
        data.UpdateFurnitureInfo(3, 5001);
        data.AddOwnedGroup(100000);
        data.AddPopedGroup(100000);
        // Popping the same group twice keeps one entry; 999990 is not owned, so the login drops
        // it.
        data.AddPopedGroup(100000);
        data.AddPopedGroup(999990);

        // The login keeps the chosen furniture and drops the popped groups the player does not own.
        data.UpdateForLogin();
        Assert.Equal((5002, 5001, 0), (data.GetCurFurnitureIDByIndex(2), data.GetCurFurnitureIDByIndex(3), data.GetCurFurnitureIDByIndex(4)));
        Assert.False(data.HasOwnedFurnitureInfoByIndex(4));
        Assert.Equal(new[] { 100000 }, data.GetPopedGroup());
    }
}
