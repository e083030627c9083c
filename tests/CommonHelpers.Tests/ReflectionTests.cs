/*
 * Sample types are declared here so the plugin loader can find them when it scans this test
 * assembly's own file, along with a class whose full name matches a resx resource. The tests check
 * member lookup from a lambda, reading and writing a field or property through MemberInfo,
 * creating instances from an assembly file by interface or base class, and reading resources into
 * a dictionary.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace CommonHelpers.Tests
{
    /// <summary>
    /// Two concrete implementers are expected to be loaded. The abstract GreeterBase and the
    /// interface IPoliteGreeter are also assignable to IGreeter, and the test expects exactly two
    /// greetings, so neither may be instantiated.
    /// </summary>
    public interface IGreeter
    {
        string Greet();
    }

    public class MorningGreeter : IGreeter
    {
        public string Greet() { return "おはよう"; }
    }

    public class EveningGreeter : IGreeter
    {
        public string Greet() { return "こんばんは"; }
    }

    public abstract class GreeterBase : IGreeter
    {
        public abstract string Greet();
    }

    public interface IPoliteGreeter : IGreeter
    {
    }

    /// <summary>
    /// Likewise only Triangle and Square may be created from ShapeBase; the abstract PolygonBase is
    /// expected to be left out.
    /// </summary>
    public abstract class ShapeBase
    {
        public abstract int Corners { get; }
    }

    public class Triangle : ShapeBase
    {
        public override int Corners { get { return 3; } }
    }

    public class Square : ShapeBase
    {
        public override int Corners { get { return 4; } }
    }

    public abstract class PolygonBase : ShapeBase
    {
    }

    /// <summary>
    /// TestResources.resxと同じ完全名を持つクラス
    /// </summary>
    public class TestResources
    {
    }

    public class ReflectionTests
    {
        /// <summary>
        /// Has one field, one property and one method, so each member kind can be tested.
        /// </summary>
        public class Target
        {
            public int Field;
            public string Property { get; set; }
            public void Method() { }
        }

        [Fact]
        public void MembersAreNamedReadAndWritten()
        {
            var target = new Target();
            // The lambda only names the member. Later reads and writes act on the object passed to
            // them explicitly.
            MemberInfo field = CommonUtils.GetMemberInfo(() => target.Field);
            MemberInfo property = CommonUtils.GetMemberInfo(() => target.Property);

            Assert.Equal("Property", CommonUtils.GetMemberName(() => target.Property));
            // SetValue picks between field and property handling based on the member's kind.
            CommonUtils.SetValue(target, field, 5);
            CommonUtils.SetValue(target, property, "値");
            Assert.Equal(new object[] { 5, "値" }, new object[] { target.Field, target.Property });
            Assert.Equal(5, CommonUtils.GetValue<int>(target, field));
            Assert.Equal("値", CommonUtils.GetValue<string>(target, property));
        }

        [Fact]
        public void MemberThatIsNeitherFieldNorPropertyThrows()
        {
            var target = new Target();
            MethodInfo method = typeof(Target).GetMethod("Method");

            // A method is neither a field nor a property, so both setting and getting must throw
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => CommonUtils.SetValue(target, method, 1));
            Assert.Throws<NotImplementedException>(() => CommonUtils.GetValue<int>(target, method));
        }

        [Fact]
        public void PluginsAreFoundAndCreatedFromTheAssemblyFile()
        {
            // The test assembly's own file serves as the plugin file, so the types above are the
            // candidates.
            string file = typeof(ReflectionTests).Assembly.Location;

            var greeters = CommonUtils.LoadModuleWithInterface<IGreeter>(file);
            var shapes = CommonUtils.LoadModuleWithMasterClass<ShapeBase>(file);

            Assert.Equal(new[] { "おはよう", "こんばんは" }, greeters.Select(x => x.Greet()).OrderBy(x => x, StringComparer.Ordinal).ToArray());
            Assert.Equal(new[] { 3, 4 }, shapes.Select(x => x.Corners).OrderBy(x => x).ToArray());
            // A null path gives an empty result instead of throwing.
            Assert.Empty(CommonUtils.LoadModuleWithInterface<IGreeter>(null));
        }

        [Fact]
        public void ResourcesAreReadAsDictionary()
        {
            // The resources are found through the type's full name, and the dictionary must hold
            // exactly the two entries.
            var resources = CommonUtils.GetResourceDataAsDictionary(typeof(TestResources));

            Assert.Equal(2, resources.Count);
            Assert.Equal("こんにちは", resources["Greeting"]);
            Assert.Equal("さようなら", resources["Farewell"]);
        }
    }
}
