namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Contains the properties and methods for implementing the behavior of a button.
	/// </summary>
	internal sealed class SwfButton : SwfDisplayContainerObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwfButton"/> class.
		/// </summary>
		/// <param name="placeTag">The place tag that represents this object.</param>
		/// <param name="parent">The container in which this object is located.</param>
		/// <param name="actionObj">An object to store create action properties.</param>
		/// <param name="symbol">The definition of the desired symbol.</param>
		public SwfButton(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj,
			SwfButtonSymbol symbol)
			: base(placeTag, parent, actionObj)
		{
			this._symbol = symbol;
			this._dlist = new SwfDisplayList();
			// StateCount is not a real state, so the first Advance always finds the state changed
			// and loads a display list.
			this._stateToShow = SwfButtonState.StateCount;
			this._state = SwfButtonState.Up;
		}

		/// <summary>
		/// Gets the container responsible for defining and scripting this object.
		/// </summary>
		public override SwfMovie Movie
		{
			get { return this._symbol.Movie; }
		}

		/// <summary>
		/// Gets the definition of the desired symbol.
		/// </summary>
		public SwfButtonSymbol Symbol
		{
			get { return this._symbol; }
		}

		/// <summary>
		/// Gets the display list of this object.
		/// </summary>
		public override SwfDisplayList DisplayList
		{
			get { return this._dlist; }
		}

		/// <summary>
		/// Gets the state that the button is displaying now.
		/// </summary>
		public SwfButtonState DisplayState
		{
			get { return this._stateToShow; }
		}

		/// <summary>
		/// Gets the state that will be displayed when the object next advances.
		/// </summary>
		public SwfButtonState CurrentState
		{
			get { return this._state; }
		}

		/// <summary>
		/// Does the work of advancing this object one frame.
		/// </summary>
		/// <param name="context">The current execution context.</param>
		/// <param name="initial">If set to true, this object is new to the display list and should be initialized.</param>
		protected override void Advance(WebAlvetor.FlashEngine.Execution.SwfContext context, bool initial)
		{
			// if there are clip events, don't execute the child actions yet
			KeyValueList<SwfDisplayObject, SwfClipEventActions> list = context.ChildList;
			// The list's count is saved so that only the entries this call adds are handled later.
			int start = list.Count;

			// before advancing, collect the children's clip event actions
			if (!initial)
			{
				// On the first frame there are no old children, so collecting their events is
				// skipped.
				foreach (ISwfDisplayTag tag in this._dlist.DisplayTags)
					SwfDisplayContainerObject.AddChildrenToEventList(tag, list);
			}

			// advance any child sprites
			int startSpriteActions = context.SpriteActionsList.Count;
			#region if (this._state != this._stateToShow)
			if (this._state != this._stateToShow)
			{
				SwfButtonState actingState;
				// The state shown can differ from the one asked for, so the list is rebuilt only
				// when the state in effect changes.
				SwfDisplayList dlist = this._symbol.GetStaticDisplayList(this._state, out actingState);
				if (actingState != this._stateToShow)
				{
					this._stateToShow = actingState;
					// A missing display list is replaced with the empty list, so the children of
					// the old state are still removed.
					this._dlist.Revert(context, this, dlist ?? context.EmptyDisplayList);
				}
			}
			#endregion
			// The flag is set before the children advance, so they see whether this button was
			// just created.
			this._isNewObj = initial;
			// possibly execute recently added children's actions
			SwfDisplayContainerObject.AdvanceChildSprites(context, initial, startSpriteActions, start);
		}

		/// <summary>
		/// Removes a child from the display list of this object.
		/// </summary>
		/// <param name="context">The execution context.</param>
		/// <param name="placeTag">The SwfPlaceObjectBaseTag describing the child object.</param>
		/// <returns>true if the object was removed; false otherwise.</returns>
		public override bool RemoveChildVisual(WebAlvetor.FlashEngine.Execution.SwfContext context, SwfPlaceObjectBaseTag placeTag)
		{
			return this._dlist.RemoveObject(context, this, placeTag);
		}

		#region Fields
		private SwfButtonSymbol _symbol;
		private SwfDisplayList _dlist;
		private SwfButtonState _stateToShow;
		private SwfButtonState _state;
		#endregion
	}
}
