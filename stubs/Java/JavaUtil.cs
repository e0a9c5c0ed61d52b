// Stand-in for Java.Util, Java.IO, Java.Nio and the rest of Java.Lang of Xamarin.Android, as far as
// the app calls them.
using System;
using System.IO;

namespace Java.Lang
{
    public sealed class String : Object
    {
        readonly string value;
        public String(string value) { this.value = value; }
        public override string ToString() => value;
    }

    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class IllegalStateException : Exception
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public class InterruptedException : Exception
    {
        public void PrintStackTrace() => System.Console.WriteLine(StackTrace);
    }

    public sealed class Integer : Object
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public override string ToString() => value.ToString();
    }

    public class Class : Object
    {
        Class(Type type) { Type = type; }
        internal Type Type { get; }
        public static Class FromType(Type type) => new Class(type);

        // Java reflection: the named method of the object's stand-in class, any case, any access.
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            // Ignores parameterTypes and finds only a parameterless method, of any access and in
            // any letter case; Java's getMethod matches the parameter types and finds public
            // methods only, by exact name.
            System.Reflection.MethodInfo method = Type.GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.IgnoreCase, null, Type.EmptyTypes, null);
            if (method == null)
            {
                throw new NoSuchMethodException(name);
            }
            return new Reflect.Method(method);
        }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base(message) { }
    }

    public static class Math
    {
        public const double Pi = System.Math.PI;
        public static double Atan2(double y, double x) => System.Math.Atan2(y, x);
    }
}

namespace Java.Lang.Reflect
{
    public class Method : Java.Lang.Object
    {
        readonly System.Reflection.MethodInfo method;
        internal Method(System.Reflection.MethodInfo method) { this.method = method; }
        /// <summary>
        /// The arguments are dropped and the method is called with none, unlike Java, which passes
        /// them on.
        /// </summary>
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args) => method.Invoke(receiver, null) as Java.Lang.Object;
    }
}

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;
        UUID(Guid value) { this.value = value; }
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is UUID other && other.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country) { Language = language; Country = country; }
        public static Locale Default { get; set; } = new Locale("en", "US");
        public string Language { get; }
        public string Country { get; }
        public string Script => "";
        public override string ToString() => string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname) { Path = pathname; }
        public File(File parent, string child) { Path = System.IO.Path.Combine(parent.Path, child); }
        public File(string parent, string child) { Path = System.IO.Path.Combine(parent, child); }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);
        public long Length() => System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;
        public bool Mkdirs() { if (Directory.Exists(Path)) { return false; } Directory.CreateDirectory(Path); return true; }
        /// <summary>
        /// Only files are deleted here, while Java's delete also removes an empty directory.
        /// </summary>
        public bool Delete() { if (!System.IO.File.Exists(Path)) { return false; } System.IO.File.Delete(Path); return true; }
        public override string ToString() => Path;

    }

    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    public class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string path) { Path = path; }
        internal string Path { get; }
    }
}

namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object
    {
        readonly byte[] data;
        int position;

        ByteBuffer(byte[] data) { this.data = data; }

        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array);
        public int Remaining() => data.Length - position;
        public int Capacity() => data.Length;
        public ByteBuffer Get(byte[] dst) => Get(dst, 0, dst.Length);

        public ByteBuffer Get(byte[] dst, int offset, int length)
        {
            // Reading past the end throws the ArgumentException of Array.Copy, where Java throws
            // BufferUnderflowException.
            Array.Copy(data, position, dst, offset, length);
            position += length;
            return this;
        }
    }
}
