#!/usr/bin/env python3
# Makes ../Resource.designer.cs (class SolnoNex.Resource) from these resources with Debian's aapt,
# as Xamarin's build would: file names are lowercased for aapt and their case is given back.
# Needs: apt-get install aapt android-framework-res
import os, shutil, subprocess, tempfile
here = os.path.dirname(os.path.abspath(__file__))
classes = {"anim": "Animation", "attr": "Attribute", "color": "Color", "drawable": "Drawable", "id": "Id",
           "layout": "Layout", "mipmap": "Mipmap", "string": "String", "style": "Style", "xml": "Xml"}
with tempfile.TemporaryDirectory() as tmp:
    res, cased = os.path.join(tmp, "res"), {}
    for folder in os.listdir(here):
        if os.path.isdir(os.path.join(here, folder)):
            os.makedirs(os.path.join(res, folder))
            for name in os.listdir(os.path.join(here, folder)):
                shutil.copy(os.path.join(here, folder, name), os.path.join(res, folder, name.lower()))
                if folder != "values":
                    cased[(folder.split("-")[0], os.path.splitext(name)[0].lower())] = os.path.splitext(name)[0]
    subprocess.run(["aapt", "package", "-m", "-J", tmp, "-M", os.path.join(here, "..", "Properties", "AndroidManifest.xml"), "-S", res,
                    "-I", "/usr/share/android-framework-res/framework-res.apk", "--output-text-symbols", tmp], check=True)
    symbols = {}
    for line in open(os.path.join(tmp, "R.txt")):
        kind, type_, name, value = line.split(None, 3)
        if kind == "int" and type_ in classes:
            symbols.setdefault(type_, []).append((cased.get((type_, name), name), value.strip()))
out = ["// Made by Resources/designer.py from the resources with aapt; do not edit.", "namespace SolnoNex", "{",
       "    public partial class Resource", "    {"]
for type_ in sorted(symbols, key=lambda t: classes[t]):
    out += ["        public partial class " + classes[type_], "        {"]
    out += ["            public const int %s = %d;" % (name, int(value, 16)) for name, value in symbols[type_]]
    out += ["        }", ""]
out[-1:] = ["    }", "}"]
open(os.path.join(here, "..", "Resource.designer.cs"), "w").write("\n".join(out) + "\n")
