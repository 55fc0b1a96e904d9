def defines():
    return {
        "LicenseInfoForm": "Licence",
        "LicenseInfoForm.btnClose": "Close",
        "LicenseInfoForm.btnCopy": "Copy",
        "fontsize": "10",
    }
