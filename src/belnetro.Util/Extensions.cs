/*
 * Turns source text into highlighted HTML. It looks up a formatter class by name through
 * reflection, creates an instance and calls its three-argument Format method. The enum overload
 * only converts the language value to its member name and hands off to the string overload.
 */
#region Using directives

using System;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Windows.Forms.Design;


#endregion

#region belnetro formatter

namespace belnetro.Util
{
    public static class Extensions
    {

        public static string ToString(this string thisString, belnetro.Util.SourceCodeLanguage sourceLanguage, bool quotedIdentifiers, bool htmlBased)
        {
            // Enum.GetName returns null for a value with no named member. The lookup below then
            // searches for the bare namespace prefix, finds nothing and throws.
            string sLang = Enum.GetName(typeof(belnetro.Util.SourceCodeLanguage), sourceLanguage);
            return belnetro.Util.Extensions.ToString(thisString, sLang, quotedIdentifiers, htmlBased);
        }
        public static string ToString(this string thisString, string SourceCodeLanguageTypeName, bool quotedIdentifiers, bool htmlBased)
        {

            // Type.GetType with a name that has no assembly part searches only the calling
            // assembly and the core library. The name must therefore exactly match a class in this
            // namespace, such as CssFormatter.
            System.Type type = System.Type.GetType("belnetro.Util.Formatter.SourceCode." + SourceCodeLanguageTypeName);

            if (type == null)
                throw new Exception("Unable to initialize the formatting engine. Make sure that all required assemblies are in place.");


            // Public and non-public instance methods are searched. A class declaring more than one
            // Format overload would make GetMethod throw an ambiguous-match exception.
            MethodInfo methodInfo = type.GetMethod("Format",
                  System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic);

            object res = null;

            if (methodInfo != null)
            {

                ParameterInfo[] paramInfo = methodInfo.GetParameters();
                // The formatter class needs a parameterless constructor.
                object obj = Activator.CreateInstance(type);
                // A Format method with any other parameter count is never invoked, so the result
                // stays null.
                if (paramInfo.Length == 3)
                res = methodInfo.Invoke(obj, new object[] { thisString, quotedIdentifiers, htmlBased });

            }

            if (res != null)
                return res.ToString();
            else
                return "";

        }

    }
}

#endregion
