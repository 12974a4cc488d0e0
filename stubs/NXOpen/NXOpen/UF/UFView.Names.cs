// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFView
    {
        /// <summary>The work part's modelling view of that name; Tag.Null when there is none.</summary>
        public void AskTagOfViewName(string viewName, out Tag view)
        {
            view = Tag.Null;
            Part work = Session.GetSession().Parts.Work;
            if (work == null) return;
            foreach (ModelingView v in work.ModelingViews)
            {
                if (v.Name == viewName) { view = v.Tag; return; }
            }
        }

        /// <summary>The work part's work view.</summary>
        public void AskWorkView(out Tag view)
        {
            Part work = Session.GetSession().Parts.Work;
            view = work?.ModelingViews.WorkView?.Tag ?? Tag.Null;
        }

        /// <summary>Deletes a saved modelling view; the work view cannot be deleted.</summary>
        public void Delete(Tag view)
        {
            ModelingView v = Utilities.NXObjectManager.Get(view) as ModelingView;
            Part work = Session.GetSession().Parts.Work;
            if (v == null || work == null || v == work.ModelingViews.WorkView || !work.ModelingViews.Remove(v))
                throw new NXException("Cannot delete view", 3520017);
        }
    }
}
