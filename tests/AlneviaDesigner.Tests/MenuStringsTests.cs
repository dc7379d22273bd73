/*
 * Checks that MenuStrings.Get returns the English or French text for a code, following either the
 * static French flag or an explicit language argument, and gives null for a code in neither table.
 * It also checks that calling Get leaves the tables verified. French is shared static state, so
 * each test resets it to false in a finally block, and later tests start in English.
 */
using Xunit;

public class MenuStringsTests
{
    [Theory]
    [InlineData(1, "new", "nouveau")]
    [InlineData(48, "language: english", "langage : français")]
    [InlineData(151, "If not already done, you should install yourself the file\n", "Si ce n'est pas fait, vous devrez installer vous même le fichier\n")]
    [InlineData(153, "Now you can select the menu 'Plugins>Alnevia import' in SketchUp.\n", "Vous pouvez selectionner le menu 'Plugins>Alnevia import' dans SketchUp.\n")]
    public void GetGivesTheTextOfTheChosenLanguage(int code, string english, string french)
    {
        // Every assertion here changes or reads the static flag, so the finally block must run
        // even when an assertion fails partway.
        try
        {
            MenuStrings.French = false;
            Assert.Equal(english, MenuStrings.Get(code));
            MenuStrings.French = true;
            Assert.Equal(french, MenuStrings.Get(code));

            // The two-argument form answers in the asked language and leaves the flag alone.
            Assert.Equal(english, MenuStrings.Get(code, false));
            // Flag is still true here, so Get(code, false) returned English without switching the
            // flag.
            Assert.True(MenuStrings.French);
            MenuStrings.French = false;
            Assert.Equal(french, MenuStrings.Get(code, true));
            Assert.False(MenuStrings.French);
        }
        finally
        {
            MenuStrings.French = false;
        }
    }

    [Theory]
    [InlineData(50)]
    public void CodeMissingFromTheTablesGivesNull(int code)
    {
        try
        {
            // Code 50 is in neither table, so both languages give null instead of throwing.
            Assert.Null(MenuStrings.Get(code, false));
            Assert.Null(MenuStrings.Get(code, true));
        }
        finally
        {
            MenuStrings.French = false;
        }
    }

    [Fact]
    public void TableCheckPassesForTheCurrentTables()
    {
        // A mismatch would end the process here instead of returning.
        MenuStrings.Get(0);
        // Only the call to Get happened before this, so Get must have run the table check.
        Assert.True(MenuStrings.TablesVerified);
        // A second explicit check must still return normally, and lookups keep working after it.
        MenuStrings.VerifyTables();
        Assert.Equal("new", MenuStrings.Get(1, false));
    }
}
