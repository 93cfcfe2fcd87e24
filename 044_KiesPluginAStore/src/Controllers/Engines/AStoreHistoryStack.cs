using System.Collections.Generic;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers.Engines
{
	#region AStoreHistoryItem

	/// <summary>
	/// 이력 리스트의 항목입니다. 페이지 ViewModel을 담습니다.
	/// </summary>
	internal sealed class AStoreHistoryItem
	{
		// save page view model handles
		private PageViewModelBase _pageVM;

		public PageViewModelBase PageVM { get { return _pageVM; } }

		/// <summary>
		/// constructor of AStoreHistoryItem Class
		/// </summary>
		/// <param name="pageVM"></param>
		public AStoreHistoryItem(PageViewModelBase pageVM)
		{
			_pageVM = pageVM;
		}

		/// <summary>
		/// The page the view model is shown on.
		/// </summary>
		public PageName PageViewName { get; private set; }

		public AStoreHistoryItem(PageName pageViewName, PageViewModelBase pageVM)
			: this(pageVM)
		{
			PageViewName = pageViewName;
		}
	}

	#endregion

	#region AStoreHistoryStack

	/// <summary>
	/// 이력 리스트(페이지 ViewModel)를 담되, 크기가 정해져 있는 스택입니다.
	/// </summary>
	internal sealed class AStoreHistoryStack
	{
		/// <summary>
		/// A capacity of zero means Push evicts only when Count == 0; element 0 is then read from
		/// an empty list and throws.
		/// </summary>
		private int _maxCapacity;

		// list is the underlying storage of stack
		private List<AStoreHistoryItem> _storage;

		#region PROPERTIES

		/// <summary>
		/// Stack이 비어있지 않으면 깊이를 1단계 낮출 수 있습니다.
		/// </summary>
		public bool CanPop
		{
			get
			{
				if (_storage.Count > 0) return true;

				return false;
			}
		}

		/// <summary>
		/// Stack의 인스턴스 갯수 입니다.
		/// </summary>
		public int Count
		{
			get
			{
				return _storage.Count;
			}
		}

		#endregion

		#region CONSTRUCTOR & DESTRUCTOR

		/// <summary>
		/// constructor of AStoreHistoryStack Class 
		/// </summary>
		/// <param name="capacity">제한할 Capacity를 입력합니다.</param>
		public AStoreHistoryStack(int capacity)
		{
			_maxCapacity = capacity;

			_storage = new List<AStoreHistoryItem>(_maxCapacity);
		}
		#endregion

		#region IMPLEMENTATION OF PUSH/POP METHOD AND IT'S MANAGEMENT

		/// <summary>
		/// Stack에 VM을 Push합니다. 이 때 Capacity의 어긋나면 기존의 첫 번째 항목부터 밀려납니다.
		/// Push가 가능하면 Depth가 1단계 높아집니다.
		/// </summary>
		/// <param name="item">AStoreHistoryItem을 인자로 받습니다.</param>
		public void Push(AStoreHistoryItem item)
		{
			// When full, the oldest entry (index 0) is disposed and removed before the append. For
			// example, with capacity 3 holding A,B,C, pushing D disposes A and leaves B,C,D.
			if (_storage.Count == _maxCapacity)
			{
				_storage[0].PageVM.Dispose();
				_storage.RemoveAt(0);
			}

			_storage.Add(item);
		}

		/// <summary>
		/// Stack에서 VM을 Pop합니다.
		/// Pop이 가능하면 Depth가 1단계 Low해집니다.
		/// </summary>
		public AStoreHistoryItem Pop()
		{
			AStoreHistoryItem item = null;

			// Popping an empty stack returns null rather than throwing; callers check CanPop
			// first, because they dereference .PageVM.
			if (_storage.Count > 0)
			{
				int index = _storage.Count - 1;

				item = _storage[index];
				// The popped item is not disposed; the caller now owns its view model.
				_storage.RemoveAt(index);
			}

			return item;
		}

		/// <summary>
		/// 스택의 모든 인스턴스를 지웁니다.
		/// </summary>
		public void Clear()
		{
			foreach (AStoreHistoryItem item in _storage)
			{
				// Every stored view model is disposed, so none may still be the active page when
				// Clear is called.
				item.PageVM.Dispose();
			}

			_storage.Clear();
		}

		#endregion
	}

	#endregion
}
