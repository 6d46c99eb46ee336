/*
 * Checks an assessment against validation rules read from the database and returns the rules it
 * breaks. For each rule, the named property is read by reflection from either the structure or the
 * inspection part of the model. It is then tested by the branch that the rule's validation type ID
 * selects. A rule that passes, or whose type ID has no branch, is left out of the result, and the
 * check helpers return true to mean failure. Latitude and longitude bounds come per state from the
 * lat/long validation service and apply only when the caller asks for them.
 */
using BLL.ViewModel;
using System;
using System.Collections.Generic;
using DAL.Models;


namespace BLL.Service
{
    public class DataValidationViewService
    {
        public DAL.Services.LatLongValidationService _LatLongValidationService = new DAL.Services.LatLongValidationService();
        public DAL.Services.ValidationRuleService _ValidationRuleService = new DAL.Services.ValidationRuleService();

        public List<ValidationRuleViewModel> RunValidationCheck(AssessmentViewModel model, bool checkLatLon = false)
        {
            var rules = _ValidationRuleService.GetAllRules();
            List<ValidationRuleViewModel> FailedRulesList = new List<ValidationRuleViewModel>();
            foreach (ValidationRuleModel item in rules)
            {
                object value;
                // A ModelName of "property" in any case reads from Structure, and every other
                // value reads from Inspection. GetProperty returns null for an unknown
                // ControlName, which makes the GetValue call throw a NullReferenceException, so
                // each rule must name an existing property.
                if (item.ModelName.ToString().ToLower() == "property")
                {
                    value = model.Structure.GetType().GetProperty(item.ControlName)
                                   .GetValue(model.Structure, null);
                }
                else
                {
                    value = model.Inspection.GetType().GetProperty(item.ControlName)
                                   .GetValue(model.Inspection, null);
                }

                // This is built for every rule so it can carry the read value as text, with null
                // shown as an empty string; it is added to the result only when the rule fails.
                ValidationRuleViewModel vm = new ValidationRuleViewModel();
                vm.FieldName = item.FieldName;
                vm.PinColor = item.PinColor;
                vm.PinMessage = item.PinMessage;
                vm.ObjectValue = value == null ? "" : value.ToString();
                vm.ControlName = item.ControlName;
                vm.TabName = item.Tab;

                bool hasFailed = false;

                switch (item.ValidationTypeID)
                {
                    case 1: // check NULL
                        hasFailed = checkNull(value);
                        break;

                    case 2: // check GreaterThan0
                        hasFailed = checkGreaterThanZero(value);
                        break;

                    case 3: // check DateOfInspection/
                        if (value != null && model.Inspection.DateofInspection != null)
                        {
                            // Only dates are compared, so a value at any time on the inspection
                            // day passes and a value on the next day fails.
                            hasFailed = checkGreaterThanDate(value, Convert.ToDateTime(model.Inspection.DateofInspection));
                        }
                        break;
                    case 4: // check Date > Today
                        if (value != null)
                        {
                            // The comparison is against midnight today with the value's time kept,
                            // so a value of today at 10:00 counts as later than today and fails.
                            hasFailed = checkGreaterThanToday(value);
                        }
                        break;

                    case 5: // check latitude
                        if (model.Structure.StateID > 0 && checkLatLon)
                        {
                            if (Convert.ToDouble(value) > 0)
                            {
                                hasFailed = checkLatitude(Convert.ToDouble(value), Convert.ToInt32(model.Structure.StateID));
                            }
                        }
                        break;
                    case 6: // check longitude

                        if (model.Structure.StateID > 0 && checkLatLon)
                        {
                            // Only negative longitudes reach the range check; zero, null and
                            // positive values pass here.
                            if (Convert.ToDouble(value) < 0)
                            {
                                hasFailed = checkLongitude(Convert.ToDouble(value), Convert.ToInt32(model.Structure.StateID));
                            }
                        }
                        break;

                    case 7: // lot number
                        if (value != null)
                        {
                            // The rule's ValidationType text holds the threshold: with a threshold
                            // of 0, a value of 0 fails and 1 passes.
                            if (Convert.ToDouble(value) <= Convert.ToDouble(item.ValidationType))
                            {
                                hasFailed = true;
                            }
                        }
                        break;

                    case 8: // Duration of Flood Units
                        // Cases 8 to 10 apply only when CauseofDamageID is 20 or 21; for any other
                        // cause they never fail.
                        if (model.Inspection.CauseofDamageID == 20 || model.Inspection.CauseofDamageID == 21)
                        {
                            if (value == null)
                            {
                                hasFailed = true;
                            }
                            else if (model.Inspection.DurationOfFloodUnitsID == null)
                            {
                                hasFailed = true;
                            }
                        }
                        break;

                    case 9: // Depth of flood damage
                        if (model.Inspection.CauseofDamageID == 20 || model.Inspection.CauseofDamageID == 21)
                        {
                            if (value == null)
                            {
                                hasFailed = true;
                            }
                            else if (Convert.ToDecimal(value) < model.Inspection.DepthOfFloodAboveFFE)
                            {
                                // The flood depth may not be lower than the depth above FFE, e.g.
                                // a depth of 2 against 3 above FFE fails.
                                hasFailed = true;
                            }
                        }
                        break;

                    case 10: // Depth of flood above FFE
                        if (model.Inspection.CauseofDamageID == 20 || model.Inspection.CauseofDamageID == 21)
                        {
                            if (value == null)
                            {
                                hasFailed = true;
                            }
                            else if (Convert.ToDecimal(value) > model.Inspection.DepthOfFlood)
                            {
                                // This mirrors case 9: the depth above FFE may not exceed the
                                // flood depth.
                                hasFailed = true;
                            }
                        }
                        break;

                    case 11: // Cause of damage: other value
                        if (model.Inspection.CauseofDamageID == 24)
                        {
                            if (value == null)
                            {
                                hasFailed = true;
                            }
                            else if (String.IsNullOrEmpty(value.ToString()))
                            {
                                hasFailed = true;
                            }
                        }
                        break;

                    case 12: // Square Feet Of The Structure Residential
                        if (model.Structure.StructureTypeID == 1)
                        {
                            hasFailed = checkGreaterThanZero(value);
                        }
                        break;

                    case 13: // Square Feet Of the Structure NonResidential
                        if (model.Structure.StructureTypeID == 2)
                        {
                            hasFailed = checkGreaterThanZero(value);
                        }
                        break;

                    case 14: //Date of Damage occurrence
                        // Fails when the value is earlier than DateDamageOccurred, comparing full
                        // date and time; if either value is missing, the rule passes.
                        if (value != null && model.Inspection.DateDamageOccurred != null && value != null)
                        {
                            if (Convert.ToDateTime(value) < Convert.ToDateTime(model.Inspection.DateDamageOccurred))
                            {
                                hasFailed = true;
                            }
                        }
                        break;

                    case 15: //phycial damage
                        // This is enforced only when PhysicalDamage is false; the value must then
                        // be present and non-zero.
                        if (!model.Inspection.PhysicalDamage)
                        {
                            if (value == null)
                            {
                                hasFailed = true;
                            }
                            else if (Convert.ToDecimal(value) == 0)
                            {
                                hasFailed = true;
                            }
                        }
                        break;


                } // end switch

                if (hasFailed)
                {
                    FailedRulesList.Add(vm);
                }

            } // end foreach

            return FailedRulesList;
        }

        /// <summary>
        /// Returns true (failed) for null or for a value whose text is empty.
        /// </summary>
        public bool checkNull(object value)
        {
            if (value == null)
            {
                return true;
            }
            if (String.IsNullOrEmpty(value.ToString()))
            {
                return true;
            }
            return false;
        }
        public bool checkGreaterThanZero(object value)
        {
            if (value == null)
            {
                return true;
            }
            if (String.IsNullOrEmpty(value.ToString()))
            {
                return true;
            }

            // Convert.ToInt32 rounds to the nearest integer, so 0.4 becomes 0 and fails while 0.6
            // becomes 1 and passes; text that is not numeric throws a FormatException.
            if (Convert.ToInt32(value) > 0)
            {
                return false;
            }
            return true;
        }
        public bool checkGreaterThanDate(object value, DateTime DateOfInspection)
        {
            if (Convert.ToDateTime(value).Date > DateOfInspection.Date)
            {
                return true;
            }
            return false;
        }

        public bool checkGreaterThanToday(object value)
        {
            if (Convert.ToDateTime(value) > DateTime.Today)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true when the longitude lies outside the state's stored bounds. For states other
        /// than 2, a positive longitude is rejected when both bounds are negative. Otherwise only
        /// magnitudes are compared: with LongMin -80 and LongMax -85, -82 passes since 80 ≤ 82 ≤
        /// 85, while -86 fails.
        /// </summary>
        public bool checkLongitude(double Longitude, int StateID)
        {
            double longMax = 0;
            double longMin = 0;

            LatLongValidationModel Model = _LatLongValidationService.GetValidation(StateID);
            longMax = Model.LongMax;
            longMin = Model.LongMin;

            if (StateID != 2)
            {
                if (Math.Sign(longMax) == -1 & Math.Sign(longMin) == -1 & Math.Sign(Longitude) == 1)
                    return true;

                if (Math.Abs(longMin) <= Math.Abs(Longitude) && Math.Abs(longMax) >= Math.Abs(Longitude))
                    return false;
                else
                    return true;
            }
            else
            {
                // State 2 is tested by sign: zero fails, a positive value fails only between
                // LongMax and 180, and a negative value fails only when its magnitude lies between
                // that of LongMin and 180. For example, with LongMin -130, -170 fails and -120
                // passes.
                int sign = 0;

                sign = Math.Sign(Longitude);

                switch (sign)
                {
                    case 1:
                        if (Longitude < 180 & Longitude > longMax)
                        {
                            return true;
                        }
                        break;

                    case 0:
                        return true;

                    case -1:
                        if (Math.Abs(longMin) < Math.Abs(Longitude) & 180 > Math.Abs(Longitude))
                        {
                            return true;
                        }
                        break;
                }

                return false;
            }
        }
        /// <summary>
        /// Returns true when the latitude lies outside the state's bounds, with both ends
        /// inclusive; for state 54 the stored LatMax serves as the lower end and LatMin as the
        /// upper end.
        /// </summary>
        public bool checkLatitude(double Latitude, int StateID)
        {
            double latMax = 0;
            double latMin = 0;
            DAL.Models.LatLongValidationModel Model = _LatLongValidationService.GetValidation(StateID);
            latMax = Model.LatMax;
            latMin = Model.LatMin;
            if (StateID != 54)
            {
                if (latMin <= Latitude & latMax >= Latitude)
                {
                    return false;
                }
            }
            else
            {
                if (latMax <= Latitude & latMin >= Latitude)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
