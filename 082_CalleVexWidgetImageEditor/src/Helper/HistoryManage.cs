/*
 * Keeps undo and redo snapshots on two stacks that are created on the first push, and mirrors
 * whether each stack is empty into the main UI's top button bar after each change. Undo and Redo
 * only pop, so the caller must push the popped item onto the other stack itself. Pushing onto
 * either stack marks the document unsaved. Clearing a stack releases each item's stream, and
 * ResetHistory also releases its image and graphics list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Widget.ImageEditor.EffectGraphic;
using CalleVex.Widget.ImageEditor.Helper;

namespace CalleVex.Widget.ImageEditor.Helper
{
	public class HistoryManage
	{


		public Stack<historyItem> undoList; 
		public Stack<historyItem> redoList;

		public bool CanUndo
		{
			get
			{
				if (undoList == null)
					return false;

				if (undoList.Count <= 0)
					return false;
				return true;
			}
		}

		public bool CanRedo
		{
			get
			{
				if (redoList == null)
					return false;

				if (redoList.Count <= 0)
					return false;
				return true;
			}
		}

		public int undoCount
		{
			get
			{
				if (undoList == null)
					return 0;
				else
					return undoList.Count;
			}
		}

		public int redoCount
		{
			get
			{
				if (redoList == null)
					return 0;
				else
					return redoList.Count;
			}
		}

		public HistoryManage()
		{


		}

		public void AddUndo(historyItem item, ImageBase MainUI)
		{
			if (undoList== null)
				undoList = new Stack<historyItem>();

			undoList.Push(item);
			MainUI.topButtonBar.CanUndo = CanUndo;
			MainUI.topButtonBar.CanRedo = CanRedo;
			ImageEditorCommonSettings.IsSaved = false;
		}

		/// <summary>
		/// Returns null when the stack is empty and leaves IsSaved unchanged.
		/// </summary>
		public historyItem Undo(ImageBase MainUI)
		{
			if (undoList.Count == 0)
				return null;
			historyItem item = undoList.Pop();

			MainUI.topButtonBar.CanUndo = CanUndo;
			MainUI.topButtonBar.CanRedo = CanRedo;

			return item;
		}

		public void AddRedo(historyItem item, ImageBase MainUI)
		{
			if (redoList == null)
				redoList = new Stack<historyItem>();

			redoList.Push(item);

			MainUI.topButtonBar.CanUndo = CanUndo;
			MainUI.topButtonBar.CanRedo = CanRedo;

			ImageEditorCommonSettings.IsSaved = false;
		}

		public historyItem Redo(ImageBase MainUI)
		{
			if (redoList.Count == 0)
				return null;

			historyItem item = redoList.Pop();

			MainUI.topButtonBar.CanUndo = CanUndo;
			MainUI.topButtonBar.CanRedo = CanRedo;

			return item;
		}

		/// <summary>
		/// Frees every item's image, stream and graphics list before emptying the stacks, and
		/// refreshes only the button flag for the stack it cleared.
		/// </summary>
		public void ResetHistory(ImageBase MainUI)
		{
			if (undoList != null)
			{
				foreach (historyItem item in undoList)
				{
					if (item.image != null)
					{
						item.image.Dispose();
						item.image = null;
					}

					if (item.ms != null)
					{
						item.ms.Close();
						item.ms.Dispose();
						item.ms = null;
					}
					item.graphicsList.Clear();
					item.graphicsList = null;

					item.historyString = null;
				}

				if (undoList.Count > 0)
					undoList.Clear();
				MainUI.topButtonBar.CanUndo = CanUndo;

			}

			if (redoList != null)
			{
				foreach (historyItem item in redoList)
				{
					if (item.image != null)
					{
						item.image.Dispose();
						item.image = null;
					}

					if (item.ms != null)
					{
						item.ms.Close();
						item.ms.Dispose();
						item.ms = null;
					}
					item.graphicsList.Clear();
					item.graphicsList = null;
					item.historyString = null;
				}
				if (redoList.Count > 0)
					redoList.Clear();
				MainUI.topButtonBar.CanRedo = CanRedo;
			}
		}

		/// <summary>
		/// Drops both stacks without disposing their items; the next AddUndo or AddRedo creates a
		/// fresh stack.
		/// </summary>
		public void DeleteList()
		{
			if (undoList != null)
				undoList = null;
			if (redoList != null)
				redoList = null;
		}

		/// <summary>
		/// Unlike ResetHistory, this releases only each item's stream and leaves images and
		/// graphics lists in place.
		/// </summary>
		public void RemoveAllRedoStack(ImageBase MainUI)
		{
			if (redoList == null)
				return;

			if (redoList.Count == 0)
				return;

			foreach (historyItem item in redoList)
			{
				if (item.ms != null)
				{
					item.ms.Close();
					item.ms.Dispose();
					item.ms = null;
				}
			}

			redoList.Clear();

			MainUI.topButtonBar.CanUndo = CanUndo;
			MainUI.topButtonBar.CanRedo = CanRedo;
		}

		public void RemoveAllUndoStack(ImageBase MainUI)
		{
			if (undoList == null)
				return;

			if (undoList.Count == 0)
				return;

			foreach (historyItem item in undoList)
			{
				if (item.ms != null)
				{
					item.ms.Close();
					item.ms.Dispose();
					item.ms = null;
				}
			}

			undoList.Clear();

			MainUI.topButtonBar.CanUndo = CanUndo;
			MainUI.topButtonBar.CanRedo = CanRedo;
		}

		/// <summary>
		/// Stack enumeration runs from the newest item down, so t counts from the top, e.g. 5 items
		/// and indexnum 1 give t 3, the second-oldest item; indexnum 0 is the oldest, and
		/// out-of-range values return null.
		/// </summary>
		public historyItem PeekOneItem(int indexnum)
		{
			int t = undoList.Count - 1 - indexnum;
			int i = 0;

			foreach (historyItem item in undoList)
			{
				if (i == t)
					return item;
				i++;
			}
			return null;
		}

		/// <summary>
		/// Copies the startnum newest items, newest first, into cpylist[0] through
		/// cpylist[startnum-1], stopping early if the stack is shorter.
		/// </summary>
		public void CopytoList(historyItem[] cpylist, int startnum)
		{
			int i = 0;
			foreach (historyItem item in undoList)
			{
				if (i < startnum)
					cpylist[i] = item;
				else
					return;

				i++;
			}
		}

		/// <summary>
		/// Scans newest to oldest and keeps the item whose graphicsList count minus one is strictly
		/// larger than any seen so far. Ties go to the newer item, and items with fewer than two
		/// graphics are never chosen, e.g. counts 3, 5, 5 pick the second item. Returns null if
		/// none qualifies.
		/// </summary>
		public historyItem GetLastMaximumIncludedStickerItem()
		{
			int i = 0;
			historyItem rlt = null;
			foreach (historyItem item in undoList)
			{
				int c = item.graphicsList.Count - 1;
				if (i < c)
				{
					rlt = item;
					i = c;
				}
			}

			return rlt;
		}
	}
}
