/*
 * Tests that the field helpers read and write public and private instance fields by name and read
 * static fields, falling back to null or a given default when the object is null or the field is
 * absent. They also test that a named data-state wait keeps yielding until another thread marks
 * that name loaded.
 */
using System.Threading;
using Xunit;

// Jobs 15 and 16: the reflection helpers and the data state across threads.
public class UtilsTests
{
    class Sample
    {
        public int open = 1;
        string hidden = "a";
        static string shared = "s";
    }

    [Fact]
    public void ReflectionHelpersReachFieldsPublicOrNot()
    {
        Sample obj = new Sample();
        Assert.Equal(1, obj.GetFieldValue("open"));
        Assert.Equal("a", obj.GetFieldValue<string>("hidden", "d"));
        obj.SetFieldValue("hidden", "b");
        obj.SetFieldValue("open", 2);
        Assert.Equal("b", obj.GetFieldValue("hidden"));
        Assert.Equal(2, obj.open);
        Assert.Equal("s", ReflectionUtils2.GetStaticField(typeof(Sample), "shared", "d"));

        Assert.Null(obj.GetFieldValue("missing"));
        Assert.Null(((object)null).GetFieldValue("open"));
        Assert.Equal("d", obj.GetFieldValue("missing", "d"));
        Assert.Equal(7, ((object)null).GetFieldValue("open", 7));
        Assert.Equal("d", ReflectionUtils2.GetStaticField(typeof(Sample), "missing", "d"));
        ((object)null).SetFieldValue("open", 3);
        obj.SetFieldValue("missing", 3);
    }

    [Fact]
    public void DataStateSetOnAnotherThreadEndsTheWait()
    {
        var wait = LoadDataState.WaitData("utils-test");
        Assert.True(wait.MoveNext());
        Assert.True(wait.MoveNext());

        Thread thread = new Thread(() => LoadDataState.SetLoaded("utils-test"));
        thread.Start();
        // Joining makes sure SetLoaded has finished before the wait is stepped again.
        thread.Join();
        Assert.False(wait.MoveNext());
        Assert.True(LoadDataState.IsLoaded("utils-test"));
        // A fresh wait for a loaded name ends on its first step.
        Assert.False(LoadDataState.WaitData("utils-test").MoveNext());
    }
}
