/*
 * Enumerations of user profile categories in the FyberPlugin namespace: sexual orientation,
 * gender, ethnicity, marital status, education and connection type. Each value is a plain
 * lowercase name with no behaviour attached.
 */
using UnityEngine;

namespace FyberPlugin {
  public enum UserSexualOrientation {
    straight,
    bisexual,
    gay,
    unknown
  }

  public enum UserGender {
    male,
    female,
    other
  }

  public enum UserEthnicity {
    asian,
    black,
    hispanic,
    indian,
    middle_eastern,
    native_american,
    pacific_islander,
    white,
    other
  }

  public enum UserMaritalStatus {
    single,
    relationship,
    married,
    divorced,
    engaged
  }

  public enum UserEducation {
    other,
    none,
    high_school,
    in_college,
    some_college,
    associates,
    bachelors,
    masters,
    doctorate
  }

  public enum UserConnection {
    wifi,
    three_g
  }
}
