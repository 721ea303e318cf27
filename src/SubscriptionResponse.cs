/*
 * Subscription state deserialized from JSON, with nested team members, account details and
 * divisions. Most members are plain properties. QtyAssigned and QtyAvailable are computed on each
 * read from TeamMembers and QtyPurchased, so they follow the current list. Being get-only, they
 * are written out when the object is serialized but are not read back in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UPSClient_PCL
{
    public class SubscriptionResponse
    {
        public string SubscriptionType { get; set; }

        public string SubscriptionStatus { get; set; }

        public bool IsTrial { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? FinishDate { get; set; }

        public int? OrganizationId { get; set; }

        public bool IsInAnOrganization { get; set; }


        public string OrganizationName { get; set; }

        public string Drive365OrganizationFolderId { get; set; }


        public bool IsOrgEditor { get; set; }

        public string Role { get; set; }


        public bool? BussinesTrialWhilePurchased { get; set; }

        public string FromStore { get; set; }

        public class TeamMember
        {
            public TeamMember() { }

            /// <summary>
            /// Role defaults to "Read Only", which QtyAssigned does not count as an editor.
            /// </summary>
            public TeamMember(string name, string email, string role = "Read Only")
            {
                this.Name = name;
                this.Email = email;
                this.Role = role;
            }

            public string Name { get; set; }
            public string Email { get; set; }
            public string Role { get; set; }
        }

        public List<TeamMember> TeamMembers { get; set; }

        public bool IsTeamOwner { get; set; }

        public string TeamType { get; set; }

        public AccountDetails AccountDetails { get; set; }

        /// <summary>
        /// Filled from the JSON field "QtyPmo" rather than from a field named after the property.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "QtyPmo")]
        public int QtyPurchased { get; set; }

        /// <summary>
        /// Counts team members whose Role equals "Editor" exactly, with case-sensitive comparison.
        /// A null TeamMembers list gives 0.
        /// </summary>
        public int QtyAssigned
        {
            get
            {
                if (TeamMembers == null)
                {
                    return 0;
                }

                return TeamMembers.Where(t => t.Role == "Editor").Count();
            }
        }

        public int QtyAvailable
        {
            get
            {
                // Clamped at zero: 5 purchased with 3 editors gives 2, while 2 purchased with 3
                // editors gives 0 rather than -1.
                var qty = QtyPurchased - QtyAssigned;

                if (qty <= 0)
                {
                    return 0;
                }
                else
                {
                    return qty;
                }
            }
        }

        public bool IsAdmin { get; set; }

        public bool IsAutoRenewEnabled { get; set; }

        public bool HasBillingProfile { get; set; }

        public bool IsInAutoRenewableTrial { get; set; }

        public bool IsTrialNotStarted { get; set; }

        public bool CreditCardRequired { get; set; }

        public bool IsStripePaymentMethod { get; set; }

        /// <summary>
        /// Starts as an empty array so callers can iterate without a null check, unless the JSON
        /// explicitly sets it to null.
        /// </summary>
        public DivisionInformation[] Divisions { get; set; } = new DivisionInformation[0];
    }

    public class AccountDetails
    {
        public string CompanySize { get; set; }
        public string Industry { get; set; }
    }

    public class DivisionInformation
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Empty by default, like Divisions above.
        /// </summary>
        public DivisionMemberInfo[] Members { get; set; } = new DivisionMemberInfo[0];
        public String FolderId { get; set; }

        public class DivisionMemberInfo
        {
            public string Name { get; set; }
            public string Email { get; set; }
        }

        /// <summary>
        /// Returns the division name as its text form, for example when a division is shown as a
        /// string.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
