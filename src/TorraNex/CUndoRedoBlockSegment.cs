/*
 * One persisted block of undo and redo history, tagged with an integer handle and written to or
 * read from a binary stream.
 */
using System.Collections.Generic;
using System.IO;

namespace TorraNex
{
	public class CUndoRedoBlockSegment
	{
		public List<IDelta> lstUndo;
		public List<IDelta> lstRedo;
		public int iHandle;
		/// <summary>
		/// Keeps references to the caller's lists, so later changes to those lists show here.
		/// </summary>
		public CUndoRedoBlockSegment(int iHandle, List<IDelta> lstUndo, List<IDelta> lstRedo) {
			this.iHandle = iHandle;
			this.lstUndo = lstUndo;
			this.lstRedo = lstRedo;
		}
		/// <summary>
		/// Reads in the order Write emits: handle, undo list, redo list. Changing either order
		/// breaks loading of saved data.
		/// </summary>
		public CUndoRedoBlockSegment(BinaryReader br) {
			iHandle = br.ReadInt32 ();
			lstUndo = CExtensionMethodsUndoRedo.ReadDeltaList (br);
			lstRedo = CExtensionMethodsUndoRedo.ReadDeltaList (br);
		}
		public void Write(BinaryWriter bw) {
			bw.Write (iHandle);
			CExtensionMethodsUndoRedo.Write (bw, lstUndo);
			CExtensionMethodsUndoRedo.Write (bw, lstRedo);
		}
	}
}
