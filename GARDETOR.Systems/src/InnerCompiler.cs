using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.CSharp;

namespace GARDETOR.Systems
{
	/// <summary>
	/// Compiles C# source files into a class library; the errors of the last build are in CompilerErrors.
	/// </summary>
	public class InnerCompiler
	{
		private CompilerErrorCollection errors_ = new CompilerErrorCollection();

		public void Build(string[] files, List<string> references, string output)
		{
			CompilerParameters p = new CompilerParameters();
			p.GenerateExecutable = false;
			p.GenerateInMemory = false;
			p.OutputAssembly = output;
			foreach (string r in references)
			{
				if (r.Trim().Length > 0) p.ReferencedAssemblies.Add(r.Trim());
			}
			using (CSharpCodeProvider provider = new CSharpCodeProvider())
			{
				CompilerResults results = provider.CompileAssemblyFromFile(p, files);
				errors_ = results.Errors;
			}
		}

		public CompilerErrorCollection CompilerErrors
		{
			get { return errors_; }
		}
	}
}
