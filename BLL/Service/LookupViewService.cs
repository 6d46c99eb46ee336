/*
 * Turns lookup, county, state, cost-adjustment and depreciation data from LookupService into view
 * models for selection lists and single-item lookups. Lookups and counties are loaded from the
 * service on first use and held in private static lists that every instance and caller shares.
 * Nothing in the class clears these lists, so later data changes are not seen until the process
 * restarts. The single-item getters return an empty model instead of null on a miss. Fixed lists
 * are built in memory with position-based IDs, and some lists get a placeholder entry first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL.Services;
using DAL.Models;
using BLL.ViewModel;

namespace BLL.Service
{
    public class LookupViewService
    {
        /// <summary>
        /// Cache of every lookup row, filled only by GetLookup; other readers trigger that fill
        /// when it is still null.
        /// </summary>
        private static List<LookupViewModel> _Lookups = null;
        /// <summary>
        /// Cache of counties without state suffix, filled only by GetAllCounties.
        /// </summary>
        private static List<CountyViewModel> _Counties = null;
        /// <summary>
        /// Separate cache of counties labelled "County, StateAbb", kept apart from _Counties so
        /// each keeps its own County text.
        /// </summary>
        private static List<CountyViewModel> _CountiesWithStates = null;

        public LookupViewService()
        {

        }

        /// <summary>
        /// Calls GetLookup(1) only to fill the cache; the type argument affects just the returned
        /// list, which is discarded. The search then covers every lookup type.
        /// </summary>
        public static LookupViewModel GetSingleLookup(int LookupID)
        {
            if (_Lookups == null)
            {
                GetLookup(1);
            }
            LookupViewModel lvm = _Lookups.FirstOrDefault(x => x.LookupID == LookupID);
            if(lvm != null)
            {
                return lvm;
            }

            return new LookupViewModel();
        }

        /// <summary>
        /// Matches on both type and OldID, so the same OldID can exist under several types. For
        /// type 2 only, OldID 15 is remapped to 19 before the search.
        /// </summary>
        public static LookupViewModel GetSingleLookupByOldID(int OldID, int LoookupTypeID)
        {
            if (_Lookups == null)
            {
                GetLookup(1);
            }
            if(LoookupTypeID == 2 && OldID == 15)
            {
                OldID = 19;
            }
            LookupViewModel lvm = _Lookups.FirstOrDefault(x => x.LookupTypeID == LoookupTypeID && x.OldID == OldID);
            if (lvm != null)
            {
                return lvm;
            }

            return new LookupViewModel();
        }

        /// <summary>
        /// The name match ignores case by lowercasing both sides. A null name, or a null
        /// LookupFieldName on a row checked before the match, throws NullReferenceException.
        /// </summary>
        public static LookupViewModel GetSingleLookupByName(string name, int LoookupTypeID)
        {
            if (_Lookups == null)
            {
                GetLookup(1);
            }
            LookupViewModel lvm = _Lookups.FirstOrDefault(x => x.LookupFieldName.ToLower() == name.ToLower() && x.LookupTypeID == LoookupTypeID);
            if (lvm != null)
            {
                return lvm;
            }

            return new LookupViewModel();
        }

        /// <summary>
        /// Resolves a suffix in two steps: first by full name among StreetSuffix lookups, then by
        /// abbreviation in the street-suffix table. For example, an input found only as an
        /// abbreviation returns that row's StreetSuffixID. It returns 0 when neither step matches.
        /// </summary>
        public static int GetStreetSuffix(string name)
        {
            int suffixId = 0;

            LookupViewModel lvm = GetSingleLookupByName(name, (int)LookupViewModel.Lkp.StreetSuffix);
            // LookupID 0 is treated as "not found" here.
            if(lvm.LookupID == 0)
            {
                // The abbreviation table is read from the service on each call and is not cached.
                StreetSuffixAbbModel ssa = LookupService.GetAllStreetSuffixes().Where(x => x.StreetSuffixAbbreviation.ToLower() == name.ToLower()).FirstOrDefault();
                if(ssa != null)
                {
                    return ssa.StreetSuffixID;
                }
            }
            else
            {
                suffixId = lvm.LookupID;
            }

            return suffixId;
        }

        /// <summary>
        /// Matches LookupValue1 exactly, so case matters, and only within lookup type 22.
        /// </summary>
        public static LookupViewModel GetUndeterminedDamageType(string value)
        {
            if (_Lookups == null)
            {
                GetLookup(1);
            }
            LookupViewModel lvm = _Lookups.FirstOrDefault(x => x.LookupValue1 == value && x.LookupTypeID == 22);
            if (lvm != null)
            {
                return lvm;
            }

            return new LookupViewModel();
        }

        /// <summary>
        /// Uses the _Counties cache, so counties from every state are searched.
        /// </summary>
        public static CountyViewModel GetSingleCounty(int CountyID)
        {
            if (_Counties == null)
            {
                GetAllCounties(0);
            }
            CountyViewModel lvm = _Counties.FirstOrDefault(x => x.CountyID == CountyID);
            if (lvm != null)
            {
                return lvm;
            }

            return new CountyViewModel();
        }

        /// <summary>
        /// On the first call, loads every lookup from the service, ordered by zOrder, and copies
        /// each into a view model. The result is held in _Lookups for all later calls. Type 0
        /// returns all lookups, and any other type filters to that type. Each call returns a new
        /// list, so callers may change it without touching the cache.
        /// </summary>
        public static List<LookupViewModel> GetLookup(int LookupTypeID, bool includeSelectionText = false)
        {
            if (_Lookups == null)
            {
                List<LookupViewModel> lookups = new List<LookupViewModel>();
                foreach (DAL.Models.LookupModel lm in LookupService.GetAllLookup().OrderBy(x => x.zOrder))
                {
                    LookupViewModel lvm = new LookupViewModel();
                    lvm.LookupID = lm.LookupID;
                    lvm.LookupTypeID = lm.LookupTypeID;
                    lvm.LookupFieldName = lm.LookupFieldName;
                    lvm.LookupValue1 = lm.LookupValue1;
                    lvm.LookupValue2 = lm.LookupValue2;
                    lvm.OldID = lm.OldID;
                    lookups.Add(lvm);
                }
                _Lookups = lookups;
            }
            List<LookupViewModel> lvml = new List<LookupViewModel>();
            if (LookupTypeID == 0)
            {
                lvml = _Lookups.OrderBy(x => x.zOrder).ToList();
            }
            else
            {
                lvml = _Lookups.Where(x => x.LookupTypeID == LookupTypeID).OrderBy(x => x.zOrder).ToList();
            }

            // The placeholder has ID 0 so a form can tell that no real item was chosen.
            if(includeSelectionText)
            {
                LookupViewModel lv = new LookupViewModel();
                lv.LookupID = 0;
                lv.LookupFieldName = "Make Selection...";
                lvml.Insert(0, lv);
            }
            return lvml;
        }

        /// <summary>
        /// The count comes from (endValue - startValue) / increment + 1 with integer division. For
        /// example, 0, 100, 10 gives 11 items labelled "0 %" to "100 %", and 0, 95, 10 stops at "90
        /// %". An increment of 0 throws DivideByZeroException, and a negative count makes
        /// Enumerable.Repeat throw.
        /// </summary>
        public static List<LookupViewModel> GetNumberedList(int startValue, int endValue, int increment)
        {
            // Each item is startValue plus increment times its index.
            List<int> range = Enumerable.Repeat(startValue, (endValue - startValue) / increment + 1).Select((tr, ti) => tr + increment * ti).ToList();
            List<LookupViewModel> nl = new List<LookupViewModel>();
            foreach(int i in range)
            {
                LookupViewModel lvm = new LookupViewModel();
                lvm.LookupID = i;
                lvm.LookupFieldName = i + " %";
                nl.Add(lvm);
            }
            // "n/a" uses -1, so it stays apart from a real value of 0.
            LookupViewModel lv = new LookupViewModel();
            lv.LookupID = -1;
            lv.LookupFieldName = "n/a";
            nl.Insert(0, lv);
            return nl;
        }

        /// <summary>
        /// IDs follow array order: Both is 0, Residential 1, Non-Residential 2.
        /// </summary>
        public static List<LookupViewModel> GetSearchStructureTypeList()
        {
            List<LookupViewModel> lst = new List<LookupViewModel>();
            string[] values = { "Both", "Residential", "Non-Residential" };
            int i = 0;
            foreach (string value in values)
            {
                LookupViewModel lvm = new LookupViewModel();
                lvm.LookupID = i;
                lvm.LookupFieldName = value;
                lst.Add(lvm);
                i++;
            }
            return lst;
        }

        /// <summary>
        /// Not cached; each call queries the service again.
        /// </summary>
        public static List<StateViewModel> GetAllStates()
        {
            List<StateViewModel> states = new List<StateViewModel>();
            foreach(StateModel sm in LookupService.GetAllStates())
            {
                StateViewModel svm = new StateViewModel();
                svm.StateID = sm.StateID;
                svm.State = sm.State;
                svm.StateAbb = sm.StateAbb;
                states.Add(svm);
            }

            return states;
        }

        /// <summary>
        /// StateID 0 or less returns the cached list itself, not a copy, so changes a caller makes
        /// show up in every later call. A positive StateID returns a new filtered list.
        /// </summary>
        public static List<CountyViewModel> GetAllCounties(int StateID = 0)
        {
            List<CountyViewModel> lst = new List<CountyViewModel>();

            GetAllStates();
            if (_Counties == null)
            {
                _Counties = LookupService.GetAllCounties().ToList().Select(c => new CountyViewModel { County = c.County, CountyID = c.CountyID, StateID = (int)c.StateID }).ToList();
                
            }
            if (StateID > 0)
            {
                lst = _Counties.Where(x => x.StateID == StateID).ToList();
            }
            else
            {
                lst = _Counties;
            }

            return lst;
        }

        public static List<CountyViewModel> GetAllCountiesWithStates(int StateID = 0)
        {
            List<CountyViewModel> lst = new List<CountyViewModel>();

            List<StateViewModel> states = GetAllStates();
            if (_CountiesWithStates == null)
            {
                // Each county's state abbreviation is found by a scan of the states list. The
                // label looks like "County, AB".
                _CountiesWithStates = LookupService.GetAllCounties().ToList().Select(c => new CountyViewModel { County = c.County + ", " + states.Where(x => x.StateID == c.StateID).FirstOrDefault().StateAbb, CountyID = c.CountyID, StateID = (int)c.StateID }).ToList();
            }
            if (StateID > 0)
            {
                lst = _CountiesWithStates.Where(x => x.StateID == StateID).ToList();
            }
            else
            {
                lst = _CountiesWithStates;
            }

            return lst;
        }

        /// <summary>
        /// Returns the ID when the county is in the cache and null when it is not, so callers can
        /// store a nullable foreign key.
        /// </summary>
        public static int? VerifyCountyID(int CountyID)
        {
            if (_Counties == null)
            {
                GetAllCounties(0);
            }
            CountyViewModel cvm = _Counties.FirstOrDefault(x => x.CountyID == CountyID);
            if(cvm != null)
            {
                return cvm.CountyID;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Checks the service's state list directly, with no cache.
        /// </summary>
        public static int? VerifyStateID(int StateID)
        {
            IEnumerable<StateModel> sm = LookupService.GetAllStates();
            StateModel s = sm.FirstOrDefault(x => x.StateID == StateID);
            if (s != null)
            {
                return s.StateID;
            }
            else
            {
                return null;
            }
        }

        public static List<LookupViewModel> GetAlphabetList()
        {
            char[] alpha = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
            List<LookupViewModel> lst = new List<LookupViewModel>();
            foreach (char a in alpha)
            {
                LookupViewModel lvm = new LookupViewModel();
                // The ID is the letter's character code, so 'A' becomes 65. This leaves 0 free for
                // "None".
                lvm.LookupID = a;
                lvm.LookupFieldName = a.ToString();
                lst.Add(lvm);
            }
            LookupViewModel lv = new LookupViewModel();
            lv.LookupID = 0;
            lv.LookupFieldName = "None";
            lst.Insert(0, lv);
            return lst;
        }

        /// <summary>
        /// The placeholder takes ID 0 by position, so Hours is 1 and Days is 2.
        /// </summary>
        public static List<LookupViewModel> GetDurationUnit()
        {
            List<LookupViewModel> durationUnitLst = new List<LookupViewModel>();
            string[] values = { "Make Selection...", "Hours", "Days" };
            int i = 0;
            foreach (string value in values)
            {
                LookupViewModel lvm = new LookupViewModel();
                lvm.LookupID = i;
                lvm.LookupFieldName = value;
                durationUnitLst.Add(lvm);
                i++;
            }
            return durationUnitLst;
        }

        /// <summary>
        /// Queried fresh on each call and filtered by the service. OldID is not copied, and no
        /// placeholder is added.
        /// </summary>
        public static List<LookupViewModel> GetCostAdjustments(int ResidenceTypeID, int StructureTypeID)
        {
            IEnumerable<LookupModel> lm = LookupService.GetAllCostAdjustments(ResidenceTypeID, StructureTypeID);
            List<LookupViewModel> lookups = new List<LookupViewModel>();
            foreach (DAL.Models.LookupModel l in lm)
            {
                LookupViewModel lvm = new LookupViewModel();
                lvm.LookupID = l.LookupID;
                lvm.LookupTypeID = l.LookupTypeID;
                lvm.LookupFieldName = l.LookupFieldName;
                lvm.LookupValue1 = l.LookupValue1;
                lvm.LookupValue2 = l.LookupValue2;

                lookups.Add(lvm);
            }

            return lookups;
        }

        /// <summary>
        /// Like GetCostAdjustments, but with a "Make Selection..." entry with ID 0 placed first.
        /// </summary>
        public static List<LookupViewModel> GetAllDepreciationValues(int StoryID, int StructureUseID, int StructureTypeID)
        {
            IEnumerable<LookupModel> lm = LookupService.GetAllDepreciationValues(StoryID, StructureUseID, StructureTypeID);
            List<LookupViewModel> lookups = new List<LookupViewModel>();
            foreach (DAL.Models.LookupModel l in lm)
            {
                LookupViewModel lvm = new LookupViewModel();
                lvm.LookupID = l.LookupID;
                lvm.LookupTypeID = l.LookupTypeID;
                lvm.LookupFieldName = l.LookupFieldName;
                lvm.LookupValue1 = l.LookupValue1;
                lvm.LookupValue2 = l.LookupValue2;

                lookups.Add(lvm);
            }
            LookupViewModel lvm1 = new LookupViewModel();
            lvm1.LookupID = 0;
            lvm1.LookupFieldName = "Make Selection...";
            lookups.Insert(0, lvm1);

            return lookups;
        }

        /// <summary>
        /// Passes straight through to the service, which looks up one depreciation value by the
        /// same three keys and a LookupID.
        /// </summary>
        public static decimal GetDepreciationValue(int StoryID, int StructureUseID, int StructureTypeID, int LookupID)
        {
            return LookupService.GetDepreciationValues(StoryID, StructureUseID, StructureTypeID, LookupID);
        }
    }
}
