using System;
using Android.Runtime;
using Android.Graphics;

namespace Com.Github.Siyamed.Shapeimageview.Shader
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='ShaderHelper']"
	[Register ("com/github/siyamed/shapeimageview/shader/ShaderHelper", DoNotGenerateAcw = true)]
	public abstract class ShaderHelper : Java.Lang.Object
	{
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/github/siyamed/shapeimageview/shader/ShaderHelper", ref java_class_handle);
			}
		}

		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ShaderHelper); }
		}

		protected ShaderHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='ShaderHelper']/method[@name='calculate' and count(parameter)=7 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='float'] and parameter[4][@type='float'] and parameter[5][@type='float'] and parameter[6][@type='float'] and parameter[7][@type='float']]"
		[Register ("calculate", "(IIFFFFF)V", "GetCalculate_IIFFFFFHandler")]
		public abstract void Calculate (int p0, int p1, float p2, float p3, float p4, float p5, float p6);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='ShaderHelper']/method[@name='draw' and count(parameter)=3 and parameter[1][@type='android.graphics.Canvas'] and parameter[2][@type='android.graphics.Paint'] and parameter[3][@type='android.graphics.Paint']]"
		[Register ("draw", "(Landroid/graphics/Canvas;Landroid/graphics/Paint;Landroid/graphics/Paint;)V", "GetDraw_Landroid_graphics_Canvas_Landroid_graphics_Paint_Landroid_graphics_Paint_Handler")]
		public abstract void Draw (Canvas p0, Paint p1, Paint p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.github.siyamed.shapeimageview.shader']/class[@name='ShaderHelper']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler")]
		public abstract void Reset ();
	}
}
