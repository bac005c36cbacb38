/*
 * Checks the art book group table as ArtbookGroupHelper exposes it: the group count, names by
 * group id, and poster lookups by sort index, group id and folder. It also checks that loading the
 * posters lets ImageHelper find a cat piece's image. Both tests use the shared Instance, so they
 * read the same loaded data.
 */
using Xunit;

public class ArtbookGroupHelperTests
{
    [Fact]
    public void DisabledGroupsAreDroppedAndNamesNormalised()
    {
        ArtbookGroupHelper helper = ArtbookGroupHelper.Instance;
        Assert.Equal(3, helper.GetArtBookGroupCount());
        // Group 100020 is expected to be dropped, so looking up its name gives null.
        Assert.Null(helper.GetGroupNameByGroupId(100020));
        Assert.Equal("cats", helper.GetGroupNameByGroupId(106090));

        string dir = null, poster = null;
        int groupId = 0;
        helper.GetPosterImageBySortIndex(3, ref dir, ref poster, ref groupId);
        Assert.Equal(("Art/Cats", "Poster.png", 106090), (dir, poster, groupId));
        helper.GetPosterImageByGroupId(100010, ref dir, ref poster);
        Assert.Equal(("Art/Garden", "Poster.png"), (dir, poster));
        // The folder lookup is expected to match "art/cats" against the stored "Art/Cats"
        // regardless of case.
        Assert.Equal("Poster.png", helper.GetPosterImageByFolder("art/cats"));
        Assert.Null(helper.GetPosterImageByFolder("Art/Old"));
    }

    [Fact]
    public void PostersReachCatPieces()
    {
        ArtbookGroupHelper.Instance.GetPosterResource();
        // Piece 106092 is expected to resolve to the poster of group 106090, the folder and file
        // joined with a slash.
        Assert.Equal("Art/Cats/Poster.png", ImageHelper.Instance.GetCatPieceImage(106092));
        Assert.Null(ImageHelper.Instance.GetCatPieceImage(999991));
    }
}
